/*
 * Runs a TCP server on port 10001 that relays text commands between connected PC clients and the
 * script side. Start opens the listener and hands accepting to a background loop. Each accepted
 * client is stored in _clients under a new GUID and gets its own thread-pool reader. A reader
 * collects bytes up to a carriage return and passes the text, with the client's GUID, through
 * Notify to the callback given at construction; that callback is kept open for later results.
 * SendAnswer looks up a client by that GUID and writes a reply ending in a carriage return.
 * Dispose sets the flag the loops check, stops the listener and closes connected clients.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;
using System.Runtime.Serialization;

namespace Obmevan.CordovaLib.Plugin.MonitorModeInfrastructure
{
    public class MonitorModeHandler: IDisposable
    {
        /// <summary>
        /// The TCP port monitor clients connect to.
        /// </summary>
        public const int Port = 10001;

        /// <summary>
        /// Every Notify result is dispatched to this callback id, and KeepCallback keeps it open
        /// for later requests.
        /// </summary>
        private readonly string _callbackId;
        private readonly ICommandDispatcher _commandDispatcher;
        private TcpListener _listener;
        /// <summary>
        /// Maps each accepted client's GUID to its connection. Entries are added on accept and read
        /// by SendAnswer and Dispose.
        /// </summary>
        private Dictionary<string, TcpClient> _clients;        
        private readonly ILogger _logger;

        /// <summary>
        /// Dispose sets this once, and the accept and read loops exit the next time they check it.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Prevents a repeated Start from creating a second listener on the same port.
        /// </summary>
        private bool _started;

        public MonitorModeHandler(ICommandDispatcher commandDispatcher, ILogger logger, string callbackId)
        {
            _callbackId = callbackId;            
            _commandDispatcher = commandDispatcher;
            _logger = logger;            
            _clients = new Dictionary<string, TcpClient>();            
        }

        public void Start()
        {
            if (!_started)
            {
                _listener = new TcpListener(IPAddress.Any, Port);
                _listener.Start();
                _started = true;
            }

            ThreadPool.QueueUserWorkItem(o => HandleConnections());
        }

        private void HandleConnections()
        {            
            while (!_isDisposed)
            {
                try
                {
                    // AcceptTcpClient blocks until a client connects. When Dispose stops the
                    // listener, the blocked call throws a SocketException with code Interrupted,
                    // which is not logged, and the loop then sees _isDisposed and ends.
                    TcpClient client = _listener.AcceptTcpClient();
                    // Disabling Nagle's algorithm sends short replies at once instead of holding
                    // them to be combined.
                    client.NoDelay = true;

                    IPEndPoint endPoint = (IPEndPoint)client.Client.RemoteEndPoint;
                    _logger.Debug(Color.Green, string.Format("Client accepted ip: {0}, port: {1} ", endPoint.Address, endPoint.Port));

                    // The GUID identifies the client in MonitorModeResponse and is the key
                    // SendAnswer uses to find it.
                    var guid = Guid.NewGuid().ToString();
                    _clients.Add(guid, client);

                    // The client and its GUID travel as an object array, which HandleClient
                    // unpacks.
                    ThreadPool.QueueUserWorkItem(HandleClient, new object [] {client, guid });
                }
                catch (SocketException ex)
                {
                    if (ex.SocketErrorCode != SocketError.Interrupted) 
                    { 
                        _logger.Error("Error: " + ex.Message); 
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("Error: " + ex.Message);
                }
            }
        }

        private void HandleClient(object arg)
        {
            // Element 0 is the TcpClient and element 1 is its GUID string.
            object [] args = arg as Object [];

            var _client = (TcpClient)args[0];
            string guid = (string)args[1];
            _logger.Debug("HandleClient");

            // Each pass reads one command. The loop ends on dispose, end of stream, an error, or a
            // client that is gone.
            while (!_isDisposed)
            {               
                if (_client != null && _client.Connected)
                {
                    Console.Write("_client: " + _client.Client.LocalEndPoint.ToString() + "\n");
                    var stream = _client.GetStream();
                    try
                    {
                        StringBuilder sb = new StringBuilder();
                        bool endOfStream = false;
                        try
                        {
                            // Reading one byte at a time lets the reader stop exactly at the
                            // terminator and leave any following bytes for the next pass.
                            byte[] buffer = new byte[1];
                            // Loop to receive all the data sent by the client; 0 bytes read means
                            // the client closed.
                            while (!(endOfStream = stream.Read(buffer, 0, buffer.Length) == 0))
                            {
                                // ASCII decoding turns any byte above 127 into '?'.
                                String data = Encoding.ASCII.GetString(buffer);
                                if (data == "\0") continue;   //ignore terminated char                            

                                sb.Append(data);

                                // The terminator stays in the text passed on, so "STATUS\r"
                                // reaches the callback with its trailing \r.
                                if (data == "\r") break; //\r is the command terminator
                            }
                        }
                        catch (System.IO.IOException ex)
                        {
                            // On a receive timeout with data buffered, the partial text is sent
                            // and the buffer cleared so the check below does not send it twice.
                            // After any other IO error, the buffered text is still sent by that
                            // check.
                            var innerException = ex.InnerException as SocketException;
                            if (innerException != null && innerException.SocketErrorCode == SocketError.TimedOut && sb.Length > 0)
                            {
                                Notify(sb, guid);
                                sb.Clear();
                            }                                
                        }

                        if (sb.Length > 0)
                        {
                            Notify(sb, guid);
                        }
                        // A read of 0 bytes means the peer closed the connection, so this reader
                        // thread ends.
                        if (endOfStream)
                        {
                            _logger.Debug(Color.Aqua, "Client disconnected");
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Error("HandleClient: " + e.Message);
                        // Any other failure is logged and ends the reader, whether or not the
                        // client is still connected.
                        if (_client != null && !_client.Connected)
                        {
                            _logger.Debug(Color.Aqua, "Client disconnected. The process of data acquisition is stopped");
                        }
                        break;
                    }
                }
                else
                {
                    // A null or disconnected client ends the reader thread immediately.
                    _logger.Debug(Color.Aqua, "Client desconnected -> null or not connected");
                    return;
                }
            }
        }

        /// <summary>
        /// Wraps the text and GUID in a MonitorModeResponse and dispatches it with OK status.
        /// KeepCallback lets the same script callback receive later requests too.
        /// </summary>
        private void Notify(StringBuilder request, string guid)
        {
            var str = request.ToString();
            _logger.Debug(DateTime.Now.ToString() + ": Received request from PC client: " + str);
            var monitorModeResponse = new MonitorModeResponse () { Response = str, Guid = guid };
            PluginResult result = new PluginResult(PluginResult.Status.OK, monitorModeResponse);
            result.KeepCallback = true;
            _commandDispatcher.DispatchCommandResult(result, _callbackId);
        }

        /// <summary>
        /// The outcome goes to the callbackId passed in with each call, not to the monitor callback
        /// held by this handler.
        /// </summary>
        public void SendAnswer(string message, string guid, string callbackId) 
        {
           if (guid == null || guid == "") {
                _logger.Debug(Color.Red, "Guid of client is empty. The Answer was not sent.");
                _commandDispatcher.DispatchCommandResult(PluginResult.Status.ERROR, "Guid of client is empty. The Answer was not sent.", callbackId);
                return;
            }

            TcpClient _client;
            // TryGetValue leaves _client null for an unknown GUID, so an unknown GUID and a
            // disconnected client produce the same error.
            _clients.TryGetValue(guid, out _client);
            if (_client == null || !_client.Connected)
            {
                _logger.Debug(Color.Yellow, "PC Client not accepted or disconnected. The Answer was not sent.");
                _commandDispatcher.DispatchCommandResult(PluginResult.Status.ERROR, "PC Client not accepted or disconnected. The Answer was not sent.", callbackId);
                return;
            }
            try
            {
                var stream = _client.GetStream();
                // Appends the same \r terminator the reader expects, so the message "OK" is sent
                // as "OK\r".
                var result = string.Format("{0}\r", message);
                var data = Encoding.ASCII.GetBytes(result);
                stream.Write(data, 0, data.Length);
                _logger.Debug(String.Format("Answer {0}, sent", message));
                _commandDispatcher.DispatchCommandResult(PluginResult.Status.OK, "OK", callbackId);
            }
            catch (Exception ex)
            {
                _commandDispatcher.DispatchCommandResult(PluginResult.Status.ERROR, ex.Message, callbackId);
            }          
        }
      
        public void Dispose()
        {
            // A second call does nothing.
            if (_isDisposed) return;

            // The flag is set before stopping the listener, so the accept loop, woken by the
            // interrupt, sees it and exits.
            _isDisposed = true;

            _listener.Stop();

            try
            {
                // Only clients that are still connected are closed, and any exception while
                // closing is ignored. Closing a stream wakes a reader blocked in Read, which then
                // leaves its loop.
                foreach (KeyValuePair<string, TcpClient> entry in _clients)
                {
                    var _client = entry.Value;
                    if (_client != null && _client.Connected)
                    {
                        _logger.Debug(Color.Aqua, "Dispose() _client.Close()");
                        _client.GetStream().Close();
                        _client.Close();
                    }
                }
            }
            catch {}
        }
    }

    [DataContract]
    public class MonitorModeResponse {
        /// <summary>
        /// This is the payload Notify sends to the script side, with the keys response and guid.
        /// </summary>
        [DataMember (Name = "response")]
        public string Response { get; set; }

        [DataMember (Name = "guid")]
        public string Guid { get; set; }     
    }

    /// <summary>
    /// All three members are required, so deserialization fails if any of them is missing.
    /// </summary>
    [DataContract]
    public class PcMonitorModeInfo
    {
        [DataMember(IsRequired = true, Name = "message")]
        public string Message { get; set; }

        [DataMember(IsRequired = true, Name = "ip")]
        public string IpAddress { get; set; }

        [DataMember(IsRequired = true, Name = "port")]
        public int Port { get; set; }
    }
} 
