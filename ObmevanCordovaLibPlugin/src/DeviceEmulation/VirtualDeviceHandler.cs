/*
 * Serves one emulator over TCP on the emulator's port. Start opens the listener and an accept
 * thread, and each accepted connection becomes the shared current client. A reader thread collects
 * bytes up to a carriage return or zero byte, passes the request to the emulator's GetAnswer and
 * writes the reply back. The emulator also gets SendAnswer as its callback, so it can send through
 * the same client. Dispose closes the client and listener and sets the flag that ends both loops.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Drawing;
using System.IO;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    public class VirtualDeviceHandler : IDisposable
    {
        private readonly Obmevan.Logger.ILogger _logger;

        private TcpListener _listener = null;
        /// <summary>
        /// The single current connection, shared by the accept thread, the reader threads and
        /// SendAnswer.
        /// </summary>
        private TcpClient _client = null;

        private BaseEmulator _VirtDevice;
        int _virtPort;

        bool _isDisposed = false;
        bool _started = false;

        public VirtualDeviceHandler(BaseEmulator vd, Obmevan.Logger.ILogger logger)
        {
            _VirtDevice = vd;
            // Registering SendAnswer lets the emulator push messages to whichever client is
            // current at the time.
            _VirtDevice.setCallback(SendAnswer);
            _virtPort = vd.Port;
            _logger = logger;
        }
        
        /// <summary>
        /// The listener is created only on the first call, but every call starts another accept
        /// thread on it.
        /// </summary>
        public void Start()
        {
            if (!_started)
            {
                _listener = new TcpListener(IPAddress.Any, _virtPort);
                _listener.Start();
                _started = true;
            }
            new Thread(HandleConnections) { IsBackground = true }.Start();
        }

        private void HandleConnections()
        {
            while (!_isDisposed)
            {
                try
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    // A connection from a different remote endpoint (address and port) closes and
                    // replaces the old one. If closing fails, the new connection is not adopted
                    // and the loop waits for the next one.
                    if( _client != null && !client.Client.RemoteEndPoint.Equals(_client.Client.RemoteEndPoint))
                    {
                        try
                        {
                            _logger.Debug(Color.Yellow, "Accepted new client. Old client disconnected!");
                            _logger.Debug(Color.Aqua, "New client's endpoint" + client.Client.RemoteEndPoint + 
                                              " Old client endpoint: " + _client.Client.RemoteEndPoint);
                            if (_client.Connected)
                            {
                                _client.GetStream().Close();
                            }
                            _client.Close();
                        }
                        catch (Exception ex)
                        {
                            _logger.Error("Error occured when client disconnect: " + ex.Message);
                            continue;
                        }
                        _client = client;
                    }
                    else if(_client == null)
                    {
                        _logger.Debug(Color.Aqua, "Create TCPClient for the first time");
                        _client = client;
                    }

                    // Send small answer as fast as it is possible
                    _client.NoDelay = true;

                    IPEndPoint clientIpEndPoint = (IPEndPoint)client.Client.RemoteEndPoint;
                    _logger.Debug(string.Format("Client accepted ip: {0}, port: {1} ", clientIpEndPoint.Address, clientIpEndPoint.Port));


                    // The thread is handed the client, but HandleClient works on the _client
                    // field, so it follows any later replacement.
                    new Thread(HandleClient) { IsBackground = true }.Start(_client);

                }
                catch (SocketException ex)
                {
                    // Interrupted, which a blocking accept gets when the listener is stopped, is
                    // not logged; the loop then checks the disposed flag.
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

        /// <summary>
        /// Reads one request after another while the current client is connected. A closed stream,
        /// an unexpected error or a missing client ends the thread.
        /// </summary>
        private void HandleClient(object arg)
        {
            _logger.Debug("HandleClient");
            

            while (!_isDisposed)
            {
                if (_client != null && _client.Connected)
                {
                    NetworkStream stream = _client.GetStream();
                    try
                    {
                        StringBuilder response = new StringBuilder();
                        byte[] rcvdBytes = new byte[1];
                        bool endOfStream = false;
                        
                        try
                        {
                            while(true) 
                            {
                                // Reads one byte at a time, and a return of zero means the peer
                                // closed the stream. The terminator stays in the request, so bytes
                                // C, P, \r give "CP\r".
                                if (stream.Read(rcvdBytes, 0, rcvdBytes.Length) <= 0)
                                {
                                    endOfStream = true;
                                    break;
                                }
                                string receiveData = Encoding.ASCII.GetString(rcvdBytes);
                                response.Append(receiveData);
                                
                                if (receiveData == "\r" || receiveData == "\0") break;
                            }
                        }
                        // Receive timeout
                        catch (IOException ex)
                        {
                            // Do response if it is avaliable
                            SocketException sockEx = ex.InnerException as SocketException;
                            // On a receive timeout, any partial request is answered at once and
                            // cleared, so the check below does not send it twice. For other IO
                            // errors the partial request is still answered below.
                            if (sockEx != null && sockEx.SocketErrorCode == SocketError.TimedOut)
                            {
                                if (response.Length > 0)
                                {
                                    Notify(response);
                                    response.Clear();
                                }
                            }
                        }

                        // This also answers a request cut short by end of stream, before the loop
                        // stops.
                        if (response.Length > 0)
                        {
                            Notify(response);
                        }

                        if (endOfStream)
                        {
                            _logger.Debug(Color.Aqua, "Client disconnected. The process of data acquisition is stopped");
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("HandleClient: " + ex.Message);
                        if (_client != null && !_client.Connected)
                        {
                            _logger.Debug(Color.Aqua, "Client disconnected. The process of data acquisition is stopped");
                        }
                        break;
                    }
                }
                else
                {
                    _logger.Debug(Color.Aqua, "Client desconnected. The process of data acquisition is stopped");
                    break;
                }
            }

        }

        private void Notify(StringBuilder response)
        {

            _logger.Debug(string.Format("Request {0}, received", response));

            string message = "Device not found";
            string com = response.ToString();
            // The text reaches the emulator unchanged, terminator included. The reply is sent even
            // when empty, which puts a lone carriage return on the wire.
            message = _VirtDevice.GetAnswer(com);
    
            SendAnswer(message);
        }

        public void SendAnswer(string message) { SendAnswer(message, true); }

        /// <summary>
        /// Without a connected client the message is logged and dropped. Write errors are caught
        /// and ignored, so callers, emulator callbacks included, never see an exception.
        /// </summary>
        public void SendAnswer(string message, bool carriageReturn)
        {
            if (_client == null || !_client.Connected)
            {
                _logger.Debug(Color.Yellow, "PC Client not accepted or disconnected. The Answer is not sent.");
                return;
            }

            try
            {
                NetworkStream stream = _client.GetStream();

                byte[] bytes;
                if (carriageReturn)
                {
                    bytes = Encoding.ASCII.GetBytes(message + "\r");
                }
                else
                {
                    bytes = Encoding.ASCII.GetBytes(message);
                }

                // Prefixed replies get a four-byte header: 0x55, 0xAA, then the payload length,
                // high byte first. "AM2\r" (4 bytes) goes out as 55 AA 00 04 followed by the text,
                // and only the low 16 bits of the length are kept.
                bool useAnswerPrefix = _VirtDevice.UseAnswerPrefix();
                if(useAnswerPrefix)
                {
                    // Add data length
                    byte[] bufToSend = new byte[4 + bytes.Length];
                    bufToSend[0] = (byte)(0x55);
                    bufToSend[1] = (byte)(0xAA);
                    int dataLen = bytes.Length;
                    bufToSend[2] = (byte)(0xFF & (dataLen >> 8));
                    bufToSend[3] = (byte)(0xFF & dataLen);

                    for (int i = 0; i < bytes.Length; i++)
                    {
                        bufToSend[i + 4] = bytes[i];
                    }

                    stream.Write(bufToSend, 0, bufToSend.Length);
                }
                else
                {
                    stream.Write(bytes, 0, bytes.Length);
                }


                _logger.Debug(string.Format("Answer {0}, sent", message));
            }
            catch (Exception)
            {
                
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Once the flag is set, further calls return at once. Stopping the listener wakes the
        /// accept thread, and the flag then ends both loops.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            try
            {
                if (_client != null && _client.Connected)
                {
                    _logger.Debug(Color.Aqua, "Dispose() _client.Close()");
                    _client.GetStream().Close();
                    _client.Close();
                }

                if (_listener != null)
                    _listener.Stop();

                _isDisposed = true;
            }
            catch { }
            _client = null;
        }

        #endregion
    }
}
