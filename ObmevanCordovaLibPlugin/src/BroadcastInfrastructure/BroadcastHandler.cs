/*
 * Discovers devices on the local IPv4 networks by sending UDP broadcasts and collecting the
 * replies, then reports one combined result through the command dispatcher under the caller's
 * callback id. Each public method builds a set of processors, one socket each. Each processor is
 * paired with a response handler that signals its own event. The method starts all processors,
 * blocks until every event is signalled, and then merges the results from each socket. The merge
 * reports an error only when all sockets failed; otherwise it joins the instruments from the
 * successful sockets and picks a result type. Most variants then pass the merged list through
 * getMMDevices, which rewrites it in place by swapping placeholder entries for instruments
 * described inside multi-device identify replies.
 */
using Obmevan.CordovaLib.Commands;
using com.mt.Torretia.common.broadcasting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Net.NetworkInformation;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
    /// <summary>
    /// Holds no state besides the dispatcher, so each call creates and owns its own sockets, wait
    /// handles and processors.
    /// </summary>
    public class BroadcastHandler
    {
        /// <summary>
        /// Receives the outcome of every public method: each call that returns normally dispatches
        /// once, either an ERROR with the joined messages or an OK carrying a BroadcastResult.
        /// </summary>
        private readonly ICommandDispatcher _commandDispatcher;

        public BroadcastHandler(ICommandDispatcher commandDispatcher)
        {
             _commandDispatcher = commandDispatcher;
        }


        /// <summary>
        /// Sends message to the broadcast address that BroadcastAddress derives from each local
        /// IPv4 address and the one shared mask, using one socket and one response handler per
        /// address.
        /// </summary>
        public void Proccess(int port, string mask, string message, string callbackId)
        {
            List<string> ipAddresses = GetIpAddress();
            // Encoded once with the platform's default code page and shared by every processor, so
            // each interface sends the same bytes.
            byte[] messageBuffer = Encoding.Default.GetBytes(message);

            var broadcastProccessors = new List<BroadcastProccessor>();
            // Handles are indexed in step with ipAddresses, one per socket, so WaitAll below
            // returns only after every handler has set its event.
            WaitHandle[] handles = new WaitHandle[ipAddresses.Count];
            for (int i = 0; i < ipAddresses.Count; i++)
            {
                string ipAddress = ipAddresses[i];

                String broadCastAddr = BroadcastAddress.GetBroadcastAddress(ipAddress, mask);

                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                IPEndPoint broardcastEp = new IPEndPoint(IPAddress.Parse(broadCastAddr), port);
                socket.EnableBroadcast = true;
                // Starts unsignalled, so WaitAll cannot return before this socket's handler sets
                // it.
                EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                handles[i] = eventWaitHandle;
                BroadcastResponseHandler responseHandler = new BroadcastResponseHandler(socket, port, eventWaitHandle);
                broadcastProccessors.Add(new BroadcastProccessor(messageBuffer, broardcastEp, socket, responseHandler));
            }
            // Every socket and handle is built before any processor starts, so the wait below
            // covers them all.
            foreach (BroadcastProccessor broadcastProccessor in broadcastProccessors)
            {
                broadcastProccessor.Start();
            }
            // This overload has no timeout and blocks the calling thread, so any time limit has to
            // come from the handlers.
            WaitHandle.WaitAll(handles);
            // Results are read only after the wait, once every handler has signalled.
            List<BroadcastResult> results = broadcastProccessors.Select(x=>x.GetResult()).ToList();
            // Reports an error only when every socket failed; one success hides the others'
            // errors. Example: three sockets with two errors and one Timeout give an OK result of
            // type Timeout.
            if (results.All(x=>x.HasErrors))
            {
                StringBuilder errorMessage = new StringBuilder();
                foreach (BroadcastResult failed in results)
                {
                    // One line per failed socket, in the order the processors were created.
                    errorMessage.AppendLine(failed.ErrorMessage);
                }
                var error = new PluginResult(PluginResult.Status.ERROR, errorMessage.ToString());
                _commandDispatcher.DispatchCommandResult(error, callbackId);
                return;
            }
            List<BroadcastResult> successes = results.Where(x => !x.HasErrors).ToList();
            // Instruments are concatenated in processor order; duplicates from several interfaces
            // are kept here.
            List<InstrumentDto> instrumentDtos = successes.SelectMany(y=>y.Instruments).ToList();
            // Timeout only when every successful socket timed out; a single Responce among them
            // makes the whole result Responce, e.g. [Timeout, Responce, Timeout] gives Responce.
            var broadcastResult = new BroadcastResult()
                                       {
                                           ResultType = successes.All(x => x.ResultType == BroadcastResultType.Timeout) ? BroadcastResultType.Timeout : BroadcastResultType.Responce,
                                           Instruments = instrumentDtos
                                       };
             var result = new PluginResult(PluginResult.Status.OK, broadcastResult); 
             _commandDispatcher.DispatchCommandResult(result, callbackId);
        }
        public void ProccessUdpCpmmand(string command,  string mask, int port ,string callbackId)
        {
            List<string> ipAddresses = GetIpAddress();

            var broadcastProccessors = new List<BroadcastProccessor>();
            List<WaitHandle> handles = new List<WaitHandle>();


            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            IPEndPoint broardcastEp = new IPEndPoint(IPAddress.Broadcast, port);
            socket.EnableBroadcast = true;

            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            // Takes the first IPv4 entry from DNS resolution of the host name, and the bind below
            // gives that local end the same port the datagram is sent to.
            IPAddress address = host.AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);

            IPEndPoint ep = new IPEndPoint(address, port);
            socket.Bind(ep);

            EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
            handles.Add(eventWaitHandle);
            BroadcastResponseHandler responseHandler = new BroadcastResponseHandler(socket, port, eventWaitHandle);
            // The command string is handed over as is, through the processor constructor that
            // takes a string rather than the byte array used in Proccess.
            broadcastProccessors.Add(new BroadcastProccessor(command, broardcastEp, socket, responseHandler));


            foreach (BroadcastProccessor broadcastProccessor in broadcastProccessors)
            {
                broadcastProccessor.Start();
            }
            // Only one handle is in the list, so this waits on the single socket.
            WaitHandle.WaitAll(handles.ToArray());
            List<BroadcastResult> results = broadcastProccessors.Select(x => x.GetResult()).ToList();
            if (results.All(x => x.HasErrors))
            {
                StringBuilder errorMessage = new StringBuilder();
                foreach (BroadcastResult failed in results)
                {
                    errorMessage.AppendLine(failed.ErrorMessage);
                }
                var error = new PluginResult(PluginResult.Status.ERROR, errorMessage.ToString());
                _commandDispatcher.DispatchCommandResult(error, callbackId);
                return;
            }
            List<BroadcastResult> successes = results.Where(x => !x.HasErrors).ToList();
            List<InstrumentDto> instrumentDtos = successes.SelectMany(y => y.Instruments).ToList();

            var broadcastResult = new BroadcastResult()
            {
                ResultType = successes.All(x => x.ResultType == BroadcastResultType.Timeout) ? BroadcastResultType.Timeout : BroadcastResultType.Responce,
                Instruments = instrumentDtos
            };
            // getMMDevices edits broadcastResult.Instruments in place, so the dispatched result
            // already contains the replacements.
            getMMDevices(broadcastResult.Instruments);
            var result = new PluginResult(PluginResult.Status.OK, broadcastResult);
            _commandDispatcher.DispatchCommandResult(result, callbackId);
        }
        /// <summary>
        /// Sends each identify request from BroadcastMessages through its own socket to the
        /// broadcast address of ip and mask; a request port of -1 means the caller's port is used
        /// instead.
        /// </summary>
        public void ProccessIdentify(string ip, string mask, int port, int index, string callbackId)
        {
            var broadcastProccessors = new List<BroadcastProccessor>();
            List<WaitHandle> handles = new List<WaitHandle>();

            foreach (BroadcastRequest request in BroadcastMessages.getIdentifyRequests().toArray())
            {
                String broadCastAddr = BroadcastAddress.GetBroadcastAddress(ip, mask);
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                IPEndPoint broardcastEp = new IPEndPoint(IPAddress.Parse(broadCastAddr), (request.getPort() == -1) ? port : request.getPort());              
                socket.EnableBroadcast = true;
                try {                
                    // Selects the outgoing interface by index; for IPv4 this option takes an
                    // interface index in network byte order, hence the conversion.
                    socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.HostToNetworkOrder(index));
                } catch(Exception) { 
                    //any Mono runtime exception
                }
                EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                handles.Add(eventWaitHandle);
                // The handler is given the same port the request is sent to.
                IdentifyResponseHandler responseHandler = new IdentifyResponseHandler(socket, (request.getPort() == -1) ? port : request.getPort(), eventWaitHandle);
                broadcastProccessors.Add(new BroadcastProccessor(request.getCommand(), broardcastEp, socket, responseHandler));
            }
            foreach (BroadcastProccessor broadcastProccessor in broadcastProccessors)
            {
                broadcastProccessor.Start();
            }
            WaitHandle.WaitAll(handles.ToArray());
            List<BroadcastResult> results = broadcastProccessors.Select(x => x.GetResult()).ToList();
            if (results.All(x => x.HasErrors))
            {
                StringBuilder errorMessage = new StringBuilder();
                foreach (BroadcastResult failed in results)
                {
                    errorMessage.AppendLine(failed.ErrorMessage);
                }
                var error = new PluginResult(PluginResult.Status.ERROR, errorMessage.ToString());
                _commandDispatcher.DispatchCommandResult(error, callbackId);
                return;
            }
            List<BroadcastResult> successes = results.Where(x => !x.HasErrors).ToList();
            List<InstrumentDto> instrumentDtos = successes.SelectMany(y => y.Instruments).ToList();

            // Identify uses its own result types: NOT_FOUND only when every successful socket
            // reports NOT_FOUND, otherwise SUCCESS.
            var broadcastResult = new BroadcastResult()
            {
                ResultType = successes.All(x => x.ResultType == BroadcastResultType.NOT_FOUND) ? BroadcastResultType.NOT_FOUND : BroadcastResultType.SUCCESS,
                Instruments = instrumentDtos
            };
            getMMDevices(broadcastResult.Instruments);
            var result = new PluginResult(PluginResult.Status.OK, broadcastResult);
            _commandDispatcher.DispatchCommandResult(result, callbackId);
        }

        /// <summary>
        /// Covers every pairing of identify request and local interface, each with that interface's
        /// own mask from GetNetworkIPs. For example, 3 requests and 2 addresses create 6 sockets
        /// and 6 handles.
        /// </summary>
        public void ProccessIdentifyEx(int port, string callbackId)
        {
            Dictionary<String, String> ipAddresses = GetNetworkIPs();
            var broadcastProccessors = new List<BroadcastProccessor>();
            List<WaitHandle> handles = new List<WaitHandle>();

            foreach (BroadcastRequest request in BroadcastMessages.getIdentifyRequests().toArray())
            {
                // Resolved once per request and used both as the destination port and as the local
                // bind port.
                int p = (request.getPort() == -1) ? port : request.getPort();
                foreach (var entry in ipAddresses)
                {
                    String broadCastAddr = BroadcastAddress.GetBroadcastAddress(entry.Key, entry.Value);
                    Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    IPEndPoint broardcastEp = new IPEndPoint(IPAddress.Parse(broadCastAddr), p);
                    try
                    {
                        // Binds to the interface's address on the destination port; a
                        // SocketException is swallowed, leaving the socket unbound, and it still
                        // goes on to send.
                        socket.Bind(new IPEndPoint(IPAddress.Parse(entry.Key), p));
                    }
                    catch(SocketException)
                    {
                    }
                    socket.EnableBroadcast = true;
                    EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                    handles.Add(eventWaitHandle);
                    IdentifyResponseHandler responseHandler = new IdentifyResponseHandler(socket, p, eventWaitHandle);
                    broadcastProccessors.Add(new BroadcastProccessor(request.getCommand(), broardcastEp, socket, responseHandler));
                }
            }
            foreach (BroadcastProccessor broadcastProccessor in broadcastProccessors)
            {
                broadcastProccessor.Start();
            }
            WaitHandle.WaitAll(handles.ToArray());
            List<BroadcastResult> results = broadcastProccessors.Select(x => x.GetResult()).ToList();
            if (results.All(x => x.HasErrors))
            {
                StringBuilder errorMessage = new StringBuilder();
                foreach (BroadcastResult failed in results)
                {
                    errorMessage.AppendLine(failed.ErrorMessage);
                }
                var error = new PluginResult(PluginResult.Status.ERROR, errorMessage.ToString());
                _commandDispatcher.DispatchCommandResult(error, callbackId);
                return;
            }
            List<BroadcastResult> successes = results.Where(x => !x.HasErrors).ToList();
            // Entries with equal Message are collapsed to the first one seen, since one device can
            // answer on several interfaces or to several requests. For example, messages A, B, A
            // become A, B.
            List<InstrumentDto> instrumentDtos = successes.SelectMany(y => y.Instruments)
                                            .GroupBy(x => x.Message, y => y).Select(y => y.First()).ToList();

            var broadcastResult = new BroadcastResult()
            {
                ResultType = successes.All(x => x.ResultType == BroadcastResultType.Timeout) ? BroadcastResultType.Timeout : BroadcastResultType.Responce,
                Instruments = instrumentDtos
            };
            getMMDevices(broadcastResult.Instruments);
            var result = new PluginResult(PluginResult.Status.OK, broadcastResult);
            _commandDispatcher.DispatchCommandResult(result, callbackId);
        }

        /// <summary>
        /// Pairs each identify request with each local address but sends the caller's command on
        /// every socket; the request supplies only the destination port. Uses the
        /// BroadcastLantronixUDp processor and handler types.
        /// </summary>
        public void ProccessLantronixSetup(string command, string mask, int port, string callbackId)
        {
            List<string> ipAddresses = GetIpAddress();

            var broadcastProccessors = new List<BroadcastLantronixUDpProccessor>();
            List<WaitHandle> handles = new List<WaitHandle>();

            foreach (BroadcastRequest request in BroadcastMessages.getIdentifyRequests().toArray())
            {
                foreach (var ipAddress in ipAddresses)
                {
                    String broadCastAddr = BroadcastAddress.GetBroadcastAddress(ipAddress, mask);
                    Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    IPEndPoint broardcastEp = new IPEndPoint(IPAddress.Parse(broadCastAddr), (request.getPort() == -1) ? port : request.getPort());
                    socket.EnableBroadcast = true;
                    EventWaitHandle eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
                    handles.Add(eventWaitHandle);
                    BroadcastLantronixUDpResponseHandler responseHandler = new BroadcastLantronixUDpResponseHandler(socket, (request.getPort() == -1) ? port : request.getPort(), eventWaitHandle);
                    broadcastProccessors.Add(new BroadcastLantronixUDpProccessor(command, broardcastEp, socket, responseHandler));
                }
            }
            foreach (BroadcastLantronixUDpProccessor broadcastProccessor in broadcastProccessors)
            {
                broadcastProccessor.Start();
            }
            WaitHandle.WaitAll(handles.ToArray());
            List<BroadcastResult> results = broadcastProccessors.Select(x => x.GetResult()).ToList();
            if (results.All(x => x.HasErrors))
            {
                StringBuilder errorMessage = new StringBuilder();
                foreach (BroadcastResult failed in results)
                {
                    errorMessage.AppendLine(failed.ErrorMessage);
                }
                var error = new PluginResult(PluginResult.Status.ERROR, errorMessage.ToString());
                _commandDispatcher.DispatchCommandResult(error, callbackId);
                return;
            }
            List<BroadcastResult> successes = results.Where(x => !x.HasErrors).ToList();
            List<InstrumentDto> instrumentDtos = successes.SelectMany(y => y.Instruments).ToList();

            var broadcastResult = new BroadcastResult()
            {
                ResultType = successes.All(x => x.ResultType == BroadcastResultType.Timeout) ? BroadcastResultType.Timeout : BroadcastResultType.Responce,
                Instruments = instrumentDtos
            };
            getMMDevices(broadcastResult.Instruments);
            var result = new PluginResult(PluginResult.Status.OK, broadcastResult);
            _commandDispatcher.DispatchCommandResult(result, callbackId);
        }

        /// <summary>
        /// Resolves the host name through DNS and keeps only IPv4 addresses as dotted strings;
        /// interfaces absent from that DNS entry are not included.
        /// </summary>
        private List<string> GetIpAddress()
        {
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            return host.AddressList.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork)
                                   .Select(ip=>ip.ToString())
                                   .ToList();
        }
        /// <summary>
        /// Expands multi-device replies. In the first pass, each reply starting with "IDENTIFY:98"
        /// is split on commas. From field 6 on, groups of four give hostname, IPv4 address as an
        /// integer, port and type. A group is kept only if ProcessNonTorretiaInstruments returns a
        /// non-empty message.
        /// </summary>
        private List<InstrumentDto> getMMDevices(List<InstrumentDto> foundedDevices)
        {
            List<InstrumentDto> detectedMms = new List<InstrumentDto>();
            for (int i = 0; i < foundedDevices.Count; ++i)
            {
                string message = foundedDevices[i].Message;
                String selfAddress = foundedDevices[i].Ip;

                if (message.StartsWith("IDENTIFY:98"))
                {
                    String[] mMsSplit = message.Split(',');
                    // Only complete groups are read: 14 fields give groups at 6 and 10, while 13
                    // fields give only the group at 6.
                    for (int z = 6; (z + 4 <= mMsSplit.Length); z += 4)
                    {
                        // A non-numeric field makes Int64.Parse, Int32.Parse or int.Parse throw
                        // FormatException, which is not caught here, so the calling method
                        // dispatches nothing.
                        long ip = Int64.Parse(mMsSplit[z + 1]);
                        String hostName = mMsSplit[z];

                        // Unpacks the integer big-endian, e.g. 3232235777 is 0xC0A80101 and gives
                        // 192.168.1.1.
                        String mMsIp = String.Format("{0}.{1}.{2}.{3}", (ip >> (8 * 3)) & 0xFF, (ip >> (8 * 2)) & 0xFF, (ip >> (8 * 1)) & 0xFF, (ip >> (8 * 0)) & 0xFF);
                        // An empty port field defaults to 10001.
                        String mMsPort = String.IsNullOrEmpty(mMsSplit[z + 2]) ? "10001" : mMsSplit[z + 2];
                        String mMsType = mMsSplit[z + 3];
                        InstrumentDto mInstrumentDto = new InstrumentDto();
                        mInstrumentDto.Ip = mMsIp;
                        mInstrumentDto.Port = Int32.Parse(mMsPort);
                        int devType = int.Parse(mMsType);
                        com.mt.Torretia.common.broadcasting.BroadcastResponseHandler responseHandler = new com.mt.Torretia.common.broadcasting.BroadcastResponseHandler();
                        // Passes the reporting device's own address, not the decoded one, together
                        // with the type.
                        var processed = responseHandler.ProcessNonTorretiaInstruments(selfAddress, devType);
                        if (!String.IsNullOrEmpty(processed))
                        {
                            mInstrumentDto.Message = processed;
                            detectedMms.Add(mInstrumentDto);
                        }
                    }
                }
            }
            // In the second pass, each detected entry replaces the first found entry with the same
            // IP whose message starts with "IDENTIFY:0,". Detected entries with no such match are
            // only returned, not added to the list.
            for (int i=0; i<detectedMms.Count;++i)
            {
                InstrumentDto mms = detectedMms[i];
                String ip = mms.Ip;
                int index = -1;
                for (int y = 0; y < foundedDevices.Count; y++)
                {
                    String ipFound = foundedDevices[y].Ip;
                    if (ip.Equals(ipFound))
                    {
                        String message = foundedDevices[y].Message;
                        if (message.StartsWith("IDENTIFY:0,"))
                        {
                            index = y;
                            break;
                        }
                    }
                }
                if (index >= 0)
                {
                    // Appending before removing keeps index valid, because the new item goes after
                    // every existing position; the replacement ends up last in the list.
                    foundedDevices.Add(mms);
                    foundedDevices.RemoveAt(index);
                }
            }
            return detectedMms;
        }
          /// <summary>
          /// Follows the same two-pass scheme for "IDENTIFY:99" replies from devices other than
          /// selfAddress. It needs more than seven fields, and from field 7 on, pairs give an
          /// integer address and a port. A pair is kept when ProcessUnknownInstruments returns a
          /// non-empty message for the reporter's ip, its port and the raw address.
          /// </summary>
          private List<InstrumentDto> getMCDevices(List<InstrumentDto> foundedDevices, String selfAddress)
        {
            List<InstrumentDto> detectedMcs = new List<InstrumentDto>();
            for (int i = 0; i < foundedDevices.Count; ++i)
            {
                string message = foundedDevices[i].Message;
                String ip = foundedDevices[i].Ip;
                String port = Convert.ToString(foundedDevices[i].Port);                
                if (message.StartsWith("IDENTIFY:99") && selfAddress != ip)
                {
                    String[] temp = message.Split(',');
                    if (temp.Length > 7)
                    {
                        // Only complete pairs are read: 11 fields give pairs at 7 and 9, while 10
                        // fields give only the pair at 7.
                        for (int z = 7; (z + 2 <= temp.Length); z += 2)
                        {
                            long addr = (long)Int64.Parse(temp[z]);
                            String mcIp = string.Format("{0}.{1}.{2}.{3}", (addr >> (8 * 3)) & 0xFF, (addr >> (8 * 2)) & 0xFF, (addr >> (8 * 1)) & 0xFF, (addr >> (8 * 0)) & 0xFF);
                            String mcPort = String.IsNullOrEmpty(temp[z + 1]) ? "10001" : temp[z + 1];
                            InstrumentDto mInstrumentDto = new InstrumentDto();
                            mInstrumentDto.Ip = mcIp;
                            mInstrumentDto.Port = Int32.Parse(mcPort);
                            int z_port = Int32.Parse(port);
                            com.mt.Torretia.common.broadcasting.BroadcastResponseHandler responseHandler = new com.mt.Torretia.common.broadcasting.BroadcastResponseHandler();
                            var processed = responseHandler.ProcessUnknownInstruments(ip, z_port, addr);
                            if (!String.IsNullOrEmpty(processed))
                            {
                                mInstrumentDto.Message = processed;
                                detectedMcs.Add(mInstrumentDto);
                            }
                        }                        
                    }
                }
            }
            for (int i=0; i<detectedMcs.Count;++i)
            {       
                InstrumentDto mcs = detectedMcs[i];
                String ip = mcs.Ip;
                int index=-1;
                for (int y=0; y < foundedDevices.Count;y++)
                {
                    String ipFound = foundedDevices[y].Ip;
                    if (ip.Equals(ipFound))
                    {
                        String message = foundedDevices[y].Message;
                        // Only a placeholder reply from the same IP is replaced; replies of other
                        // kinds stay in the list.
                        if (message.StartsWith("IDENTIFY:0,") )
                        {
                            index = y;
                            break;
                        }
                    }
                }
                if (index >= 0)
                {
                    foundedDevices.Add(mcs);
                    foundedDevices.RemoveAt(index);
                }
            }
            return detectedMcs;
        } 
        /// <summary>
        /// Maps each IPv4 unicast address of every network interface to its mask string, keeping
        /// only addresses that GetIpAddress also returned.
        /// </summary>
        public Dictionary<String, String> GetNetworkIPs()
        {
            List<string> ipAddresses = GetIpAddress();
            Dictionary<String, String> ipMaskMap = new Dictionary<String, String>();
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface interf in networkInterfaces)
            {
                foreach (UnicastIPAddressInformation ip in interf.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork && ipAddresses.IndexOf(ip.Address.ToString()) >= 0)
                    {
                        // Dictionary.Add throws ArgumentException if the same address is listed on
                        // two interfaces, so duplicates end the call.
                        ipMaskMap.Add(ip.Address.ToString(), ip.IPv4Mask.ToString());
                    }
                }
            }
            return ipMaskMap;
        }
    }
}
