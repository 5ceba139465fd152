/*
 * Holds one TCP connection to an instrument and runs text commands over it, parsing each reply
 * with ResponseParser. Commands sent through SendCommand are queued on a background
 * ActionQueuedProcessor, and their outcome, whether a response or an error, goes back to the
 * caller through the command dispatcher under the item's callback id. SendCommandEx does the same
 * exchange on the calling thread and returns the reply text. Both paths set the receive timeout,
 * drain stale bytes, write, then parse, and map failures to a SocketClientException with a
 * DeviceUnavailable, SocketException, Unknown or parser-supplied type.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Obmevan.Extensions;

using Obmevan.CordovaLib;
using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin.SocketClientInfrastructure
{
    public class SocketClientItem : IDisposable
    {
        /// <summary>
        /// Used both as the text of the constructor's timeout exception and as the message for
        /// every DeviceUnavailable error sent to callers.
        /// </summary>
        private const string MessageDeviceUnavailable = "Device unavailable";
        private const string MessageSocketException = "Socket exception";

        private readonly TcpClient _client;
        private readonly ICommandDispatcher _commandDispatcher;
        private readonly ActionQueuedProcessor _processor;
        private readonly ILogger _logger;
        /// <summary>
        /// Custom .NET format where hh is the 12-hour clock, so 14:05:09.123 renders as
        /// "02-05-09:123".
        /// </summary>
        private readonly string _timestampformat = "hh-mm-ss:fff";

        /// <summary>
        /// Connects at once, so a constructed instance always has an open socket; the queue
        /// processor is started only after the connect succeeds.
        /// </summary>
        public SocketClientItem(string url, int port, ICommandDispatcher commandDispatcher, ILoggerFactory loggerFactory)
        {
            _client = new TcpClient();
            try {
                _client.NoDelay = true;
                // A connect that times out after two seconds surfaces as a SocketException with
                // TimedOut, which is turned into an InvalidOperationException; other socket errors
                // are rethrown unchanged.
                _client.Connect(url, port, TimeSpan.FromSeconds(2));
            } catch (SocketException ex) {
                if (ex.SocketErrorCode == SocketError.TimedOut) {
                    FileLogger.Log("SocketClientItem->SocketClientItem: Device unavailable", FileLogger.LogSection.Communication);
                    throw new InvalidOperationException(MessageDeviceUnavailable);
                }
                throw;
            }
            _commandDispatcher = commandDispatcher;
            // The three trailing names match the three values passed in order by each Debug and
            // Error call below: a type label, the timestamp, and the information text.
            _logger = loggerFactory.Create("Instrument: " + url + " port: " + port, "Type", "Time", "Information");
            _logger.Debug(Color.Green, "Socket", DateTime.Now.ToString(_timestampformat), "Created");
            _processor = new ActionQueuedProcessor();
            _processor.Startup();
        }

        /// <summary>
        /// Compares the text form of the connected remote IP with url, so a match needs url in the
        /// same textual form the address prints as, plus the same port.
        /// </summary>
        public bool EqualsAddress(string url, int port)
        {
            var remoteEndPoint = (IPEndPoint)_client.Client.RemoteEndPoint;
            return remoteEndPoint.Address.ToString() == url && remoteEndPoint.Port == port;
        }

        public bool IsConnected()
        {
            // TcpClient.Connected reflects the socket state as of the last I/O operation, so a
            // peer that has gone away may still read as connected until a send or receive fails.
            bool tmpReturn = _client != null && _client.Connected;
            return tmpReturn;
        }

        /// <summary>
        /// Returns before the command runs; the processor later executes the queued action, and the
        /// result or error reaches the caller only through DispatchCommandResult with
        /// item.CallbackId.
        /// </summary>
        public void SendCommand(CommandItem item)
        {
            _processor.Process(() =>
                {
                    try
                    {
                        // Set on each command because timeouts differ per item and the parser
                        // reads with whatever timeout the client currently has.
                        _client.ReceiveTimeout = item.Timeout;
                        var totalTime = Stopwatch.StartNew();
                        _logger.Debug("Command", DateTime.Now.ToString(_timestampformat), item.Command);
                        var buffer = UTF8Encoding.Default.GetBytes(item.Command);
                        var stream = _client.GetStream();
                        // Drains any bytes left over from earlier exchanges so the parser does not
                        // read them as the reply to this command.
                        FlushStream(stream);
                        stream.Write(buffer, 0, buffer.Length);
                        var value = new ResponseParser().Parse(stream, _client, item.OriginalCommand, item.AsyncResponse);
                        // item.Stopwatch is stopped only here, after parsing, so its elapsed time
                        // covers waiting in the queue plus the exchange, while totalTime covers
                        // the exchange alone.
                        item.Stopwatch.Stop();
                        totalTime.Stop();
                        _logger.Debug("Response: Time in Queue: " + item.Stopwatch.ElapsedMilliseconds + " Time: " + totalTime.ElapsedMilliseconds, DateTime.Now.ToString(_timestampformat), value);
                        _commandDispatcher.DispatchCommandResult(new PluginResult(PluginResult.Status.OK, value), item.CallbackId);
                    }
                    catch(InvalidOperationException ex)
                    {
                        FileLogger.Log("SocketClientItem->SendCommand1: Device unavailable", FileLogger.LogSection.Communication);
                        var sex = new SocketClientException(MessageDeviceUnavailable, SocketClientExceptionType.DeviceUnavailable);
                        LogException(sex.Message, ex.Message);
                        var error = new PluginResult(PluginResult.Status.ERROR, sex);
                        _commandDispatcher.DispatchCommandResult(error, item.CallbackId);
                    }
                    catch(ResponseParseException ex)
                    {
                        var sex = new SocketClientException(ex.Message, ex.Code);
                        LogException(sex.Message, ex.Message);
                        var error = new PluginResult(PluginResult.Status.ERROR, sex);
                        _commandDispatcher.DispatchCommandResult(error, item.CallbackId);
                    }
                    catch (Exception ex)
                    {
                        // Starts as Unknown with the outer message; an inner ConnectionReset is
                        // reported as DeviceUnavailable, any other inner socket error as
                        // SocketException with the inner message.
                        var message = ex.Message;
                        var type = SocketClientExceptionType.Unknown;
                        //Test for Socket Errors
                        if (ex.InnerException is SocketException)
                        {
                            var innerEx = (SocketException)ex.InnerException;
                            if(innerEx.SocketErrorCode == SocketError.ConnectionReset)
                            {
                                message = MessageDeviceUnavailable;
                                type = SocketClientExceptionType.DeviceUnavailable;
                            } else {
                                message = innerEx.Message;
                                type = SocketClientExceptionType.SocketException;
                            }
                        }
                        var sex = new SocketClientException(message, type);
                        LogException(sex.Message, ex.Message);
                        FileLogger.Log("SocketClientItem->SendCommand2: " + message, FileLogger.LogSection.Communication);
                        var error = new PluginResult(PluginResult.Status.ERROR, sex);
                        _commandDispatcher.DispatchCommandResult(error, item.CallbackId);
                    }
                }
            );
        }

        /// <summary>
        /// Sends the command synchronously and returns the response.
        /// Returns an empty string when the command fails.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string SendCommandEx(CommandItem item)
        {
            try {
                _client.ReceiveTimeout = item.Timeout;
                var totalTime = Stopwatch.StartNew();
                _logger.Debug("Command", DateTime.Now.ToString(_timestampformat), item.Command);
                var buffer = UTF8Encoding.Default.GetBytes(item.Command);
                var stream = _client.GetStream();
                FlushStream(stream);
                stream.Write(buffer, 0, buffer.Length);
                var value = new ResponseParser().Parse(stream, _client, item.OriginalCommand, item.AsyncResponse);
                item.Stopwatch.Stop();
                totalTime.Stop();
                _logger.Debug("Response: Time in Queue: " + item.Stopwatch.ElapsedMilliseconds + " Time: " + totalTime.ElapsedMilliseconds, DateTime.Now.ToString(_timestampformat), value);
                return value;
            } catch(InvalidOperationException ex) {
                FileLogger.Log("SocketClientItem->SendCommandEx1: Device unavailable", FileLogger.LogSection.Communication);
                var sex = new SocketClientException(MessageDeviceUnavailable, SocketClientExceptionType.DeviceUnavailable);
                LogException(sex.Message, ex.Message);
                var error = new PluginResult(PluginResult.Status.ERROR, sex);
            } catch(ResponseParseException ex) {
                var sex = new SocketClientException(ex.Message, ex.Code);
                LogException(sex.Message, ex.Message);
                var error = new PluginResult(PluginResult.Status.ERROR, sex);
            } catch (Exception ex) {
                var message = ex.Message;
                var type = SocketClientExceptionType.Unknown;
                //Test for Socket Errors
                if (ex.InnerException is SocketException) {
                    var innerEx = (SocketException)ex.InnerException;
                    if(innerEx.SocketErrorCode == SocketError.ConnectionReset) {
                        message = MessageDeviceUnavailable;
                        type = SocketClientExceptionType.DeviceUnavailable;
                    } else {
                        message = innerEx.Message;
                        type = SocketClientExceptionType.SocketException;
                    }
                }
                var sex = new SocketClientException(message, type);
                LogException(sex.Message, ex.Message);
                FileLogger.Log("SocketClientItem->SendCommandEx2: " + message, FileLogger.LogSection.Communication);
                var error = new PluginResult(PluginResult.Status.ERROR, sex);
            }
            return "";
        }
        
        /// <summary>
        /// Reads only while DataAvailable reports buffered bytes, so it never blocks waiting for
        /// new data; it stops on a zero-byte read or once the buffer is empty.
        /// </summary>
        private void FlushStream(NetworkStream stream)
        {
            var bytes = new byte[1024];
            if (stream.DataAvailable)
            {
                int bytesRead;
                do
                {
                    bytesRead = stream.Read(bytes, 0, 1023);
                }
                while (bytesRead > 0 && stream.DataAvailable);
            }
        }

        /// <summary>
        /// Logs the mapped message sent to the caller together with the underlying exception text,
        /// so both appear in one entry.
        /// </summary>
        private void LogException(string message, string realExceptionMessage)
        {
            _logger.Error("Socket", DateTime.Now.ToString(_timestampformat), string.Format("Cordova message: {0}, SOCKET EXCEPTION MESSAGE: {1}", message, realExceptionMessage));
        }

        /// <summary>
        /// Logs first, shuts the processor down, then closes the client if still connected; the
        /// logger is disposed last because the earlier steps write to it.
        /// </summary>
        public void Dispose()
        {
            _logger.Debug(Color.Green, "Socket", DateTime.Now.ToString(_timestampformat), "Destroyed");
            _processor.Shutdown();
            if (_client != null && _client.Connected)
            {
                _client.Close();
            }
            _logger.Dispose();
        }
    }
}
