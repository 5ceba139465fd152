/*
 * Exposes the emulators to the Cordova host. createVirtualDevice and createVirtualDevices fill the
 * static VirtualConfiguration, start a TCP handler for each new emulator and a UDP discovery
 * listener, and report through the callback. destroyVirtualDevices and Dispose tear these down.
 * While ACTIVATED is set, DirectCommand lets other code query an emulator by port without TCP, and
 * discovery requests make each top-level device announce itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;


using Obmevan.CordovaLib;
using Obmevan.CordovaLib.Commands;

namespace Obmevan.CordovaLib.Plugin
{
    public class VirtualDevicePlugin : BaseCommand
    {
        /// <summary>
        /// DIRECT_COMMANDS is never changed in this class, so this is true only between a create
        /// call and destroyVirtualDevices.
        /// </summary>
        public static bool DirectCommands()
        {
            return ACTIVATED && DIRECT_COMMANDS;
        }

        /// <summary>
        /// Looks the emulator up by its port and answers through GetAnswerEx. An unknown port, or a
        /// port before any create, gives an empty string.
        /// </summary>
        public static string DirectCommand(string command, int port)
        {
            string result = "";
            DeviceEmulation.VirtualConfiguration.DeviceConfig device = DeviceEmulation.VirtualConfiguration.GetDevice(port);
            if (device != null)
            {
                result = device.GetDevice().GetAnswerEx(command);
            }
            return result;
        }

        public static bool ACTIVATED = false;
        private static bool DIRECT_COMMANDS = true;

        public VirtualDevicePlugin(Obmevan.Logger.ILoggerFactory loggerFactory)
            : base(loggerFactory)
        {
            _logger = loggerFactory.Create("Emulation", "Information");
        }
        
        public void createVirtualDevices(string json)
        {
            string[] args = JsonToArray(json);
            string callbackId = GetCallbackId(args);
        
            try
            {
                // The requested set is always All here, whatever the arguments hold.
                DeviceEmulation.EInstrType initInstruments = DeviceEmulation.EInstrType.All;
                          
                ACTIVATED = true;
                DeviceEmulation.VirtualConfiguration.Init();

                DeviceEmulation.VirtualConfiguration.DeviceList list 
                    = DeviceEmulation.VirtualConfiguration.Add(initInstruments);

                // Adds to the handlers of earlier calls, so destroyVirtualDevices stops them all.
                _VirtualHandlers = _VirtualHandlers ?? new System.Collections.Generic.List<DeviceEmulation.VirtualDeviceHandler>(list.Count);
                foreach (DeviceEmulation.VirtualConfiguration.DeviceConfig device in  list)
                {
                    DeviceEmulation.VirtualDeviceHandler _VirtualHandler = new DeviceEmulation.VirtualDeviceHandler(device.GetDevice(), _logger);
                    _VirtualHandlers.Add(_VirtualHandler);
                    _VirtualHandler.Start();
                }
                // Only the first create starts the discovery listener; later calls find it
                // running.
                ListenForIdentify();

                PluginResult result = new PluginResult(PluginResult.Status.OK);
                DispatchCommandResult(result, callbackId); 
                
            }
            catch (Exception ex)
            {
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR, ex.Message), callbackId);
            }
        }
        
        public void createVirtualDevice(string json)
        {
	        string[] args = JsonToArray(json);
	        string callbackId = GetCallbackId(args);

	        try
	        {
                DeviceEmulation.EInstrType initInstruments = DeviceEmulation.EInstrType.NONE;

		        // An unknown name leaves NONE, which creates no device but still reports OK with
		        // an empty list.
		        if(DeviceEmulation.VirtualConfiguration.InstrDict.ContainsKey(args[0]))
		        {
			        initInstruments = DeviceEmulation.VirtualConfiguration.InstrDict[args[0]];
		        }
		
                string param1 = "";
                // Passed on by Add, the second argument takes effect only for a UVD21L emulator.
                if(args.Length >= 2) { param1 = args[1]; }

                ACTIVATED = true;
                DeviceEmulation.VirtualConfiguration.Init();

		        DeviceEmulation.VirtualConfiguration.DeviceList list 
			        = DeviceEmulation.VirtualConfiguration.Add(initInstruments, param1);

                _VirtualHandlers = _VirtualHandlers ?? new System.Collections.Generic.List<DeviceEmulation.VirtualDeviceHandler>(list.Count);
                foreach (DeviceEmulation.VirtualConfiguration.DeviceConfig device in list)
                {
                    DeviceEmulation.VirtualDeviceHandler _VirtualHandler = new DeviceEmulation.VirtualDeviceHandler(device.GetDevice(), _logger);
                    _VirtualHandlers.Add(_VirtualHandler);
                    _VirtualHandler.Start();
                }
                ListenForIdentify();

                // Unlike createVirtualDevices, this result carries the list of new devices.
                PluginResult result = new PluginResult(PluginResult.Status.OK, list);
                DispatchCommandResult(result, callbackId);

            }
            catch(Exception ex)
            {
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR, ex.Message), callbackId);
            }
        }

        public void sendAnswer(string json)
        {
            throw new Exception("Not implemented!");
        }

                  
        /// <summary>
        /// Each top-level device sends from a short-lived UDP socket on its own port, so one
        /// datagram tells the requester both the identify string and the TCP port. Nothing is sent
        /// while emulation is off.
        /// </summary>
        public static void prepareVirtualDeveices(string ipAddress, int ipPort)
        {
            if (!ACTIVATED) return;

            for (int i = 0; i < DeviceEmulation.VirtualConfiguration.GetSize(); i++)
            {
                // Only upper level devices has Identities! 
                if( !DeviceEmulation.VirtualConfiguration.GetDevices()[i].IsSubDevice())
                {
                    DeviceEmulation.VirtualDeviceListener _VirtualListener =
                        new DeviceEmulation.VirtualDeviceListener(DeviceEmulation.VirtualConfiguration.GetDevices()[i].GetPort());
                    _VirtualListener.SendIdentify(DeviceEmulation.VirtualConfiguration.GetDevices()[i].GetIdentify(), ipAddress, ipPort);
                    _VirtualListener.Close();
                }
            }
        }

        /// <summary>
        /// The UDP port on which the emulators hear discovery requests ("IDENTIFY?"): the one below
        /// the devices' ports.
        /// </summary>
        public const int IdentifyPort = 10010;

        private UdpClient _identifyListener;

        /// <summary>
        /// Answers each discovery request while emulators run: every device announces itself to
        /// the requester from its own port (prepareVirtualDeveices).
        /// </summary>
        private void ListenForIdentify()
        {
            if (_identifyListener != null) return;
            // The local copy keeps the thread on this socket even after StopListeningForIdentify
            // clears the field.
            var listener = _identifyListener = new UdpClient(IdentifyPort);
            new System.Threading.Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var requester = new IPEndPoint(IPAddress.Any, 0);
                        // A datagram starting with IDENTIFY? triggers announcements back to the
                        // sender's address and port; other datagrams are ignored.
                        if (System.Text.Encoding.ASCII.GetString(listener.Receive(ref requester)).StartsWith("IDENTIFY?"))
                        {
                            prepareVirtualDeveices(requester.Address.ToString(), requester.Port);
                        }
                    }
                }
                catch (Exception)
                {
                    // closed when the emulators stop
                }
            }) { IsBackground = true }.Start();
        }

        private void StopListeningForIdentify()
        {
            // Closing the socket makes the pending Receive throw, which ends the listener thread.
            // Clearing the field lets a later create start a new one.
            if (_identifyListener != null)
            {
                _identifyListener.Close();
                _identifyListener = null;
            }
        }

        /// <summary>
        /// Returns the first IPv4 address in the host's DNS entry, or an empty string when there is
        /// none.
        /// </summary>
        public static string LocalIPAddress()
        {
            IPHostEntry host;
            string localIP = "";
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }
            return localIP;
        }

        /// <summary>
        /// ACTIVATED goes false first, so discovery replies stop before the listener and devices
        /// go. Destroy also restarts port numbering, so the next create reuses ports from 10011.
        /// </summary>
        public void destroyVirtualDevices(string json)
        {
            ACTIVATED = false;
            StopListeningForIdentify();

            DeviceEmulation.VirtualConfiguration.Destroy();
            if (_VirtualHandlers != null)
            {
                foreach (var handler in _VirtualHandlers)
                {
                    handler.Dispose();
                    _logger.Debug("Handler listener cleaned");
                }
                _VirtualHandlers = null;
            }

            DispatchCommandResult(PluginResult.Status.OK, "OK", GetCallbackId(json));
        }

         /// <summary>
         /// Closes the handlers and the discovery socket but leaves ACTIVATED and the static
         /// configuration as they are. Errors are swallowed, and base.Dispose always runs.
         /// </summary>
         public override void Dispose()
         {
             try
             {
                if (_VirtualHandlers != null)
                {
                    foreach (var handler in _VirtualHandlers)
                    {
                        if (handler != null)
                        {
                            handler.Dispose();
                            _logger.Debug("Handler listener cleaned");
                        }
                    }
                    _VirtualHandlers = null;
                }
                StopListeningForIdentify();
             }
             catch
             {

             }
             base.Dispose(); 

         }

        /// <summary>
        /// Handlers from every create call since the last cleanup; null before the first create and
        /// after cleanup.
        /// </summary>
        private List<DeviceEmulation.VirtualDeviceHandler> _VirtualHandlers;

        private readonly Obmevan.Logger.ILogger _logger;
    }
}
