/*
 * Exposes TCP client connections to the page, keyed by Guid in a concurrent dictionary shared by
 * every command. createConnect and createConnectEx add a SocketClientItem or find a connected one
 * for the same host and port. sendCommand and sendCommandEx hand a CommandItem to the item the
 * Guid names, and destroyConnect, destroyAll and Dispose remove and dispose items. Page commands
 * take a JSON array and answer through a callback id, while the Ex variants return their result
 * directly. Broadcast queries and a monitor mode server go to their own handlers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Sockets;

using Obmevan.CordovaLib.Commands;
using Obmevan.CordovaLib.Plugin.BroadcastInfrastructure;
using Obmevan.CordovaLib.Plugin.MonitorModeInfrastructure;
using Obmevan.CordovaLib.Plugin.SocketClientInfrastructure;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin
{
    public class SocketClientPlugin : BaseCommand
    {
        private readonly ILogger _pluginLogger;

        public SocketClientPlugin(ILoggerFactory logger)
            : base(logger)
        {
            _pluginLogger = LoggerFactory.Create("SocketClient - System", "Information");
        }

        /// <summary>
        /// Entries live until DisconnectClient removes them or Dispose clears the map; the lookups
        /// below never remove a disconnected entry.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, SocketClientItem> _clients = new ConcurrentDictionary<Guid, SocketClientItem>();

        public void createConnect(string json)
        {
            var param = JsonToArray(json);
            // The callback id is read once and passed to every dispatch in this method.
            var callbackId = CurrentCommandCallbackId;

            // Arguments are [host, port]; fewer than two is reported as an expected-empty-argument
            // error.
            if (param == null || param.Length < 2)
            {
                ProcessingErrorHandler("invalid arguments parameters", SocketClientExceptionType.ExpectedEmptyArgument, callbackId);
                return;
            }

            var host = param[0];
            if (String.IsNullOrWhiteSpace(param[1]) || String.IsNullOrWhiteSpace(host))
            {
                ProcessingErrorHandler("Expected host and port.", SocketClientExceptionType.ExpectedHost, callbackId);
                return;
            }

            int port;
            // A port that is not a whole number, such as "80a", gets the same error as a blank
            // one; its range is not checked here.
            if (!Int32.TryParse(param[1], out port))
            {
                ProcessingErrorHandler("Expected host and port.", SocketClientExceptionType.ExpectedHost, callbackId);
                return;
            }

            // A match needs the same host and port and a live connection; then the existing Guid
            // is returned and no item is created. A matching but disconnected entry stays, and a
            // new one is added beside it.
            foreach (var client in _clients)
            {
                if (client.Value.EqualsAddress(host, port) && client.Value.IsConnected())
                {
                    _pluginLogger.Debug(Color.Yellow, $"Socket reuseed for ip={host}, port={port}, uiid={client.Key}");
                    DispatchCommandResult(new PluginResult(PluginResult.Status.OK, client.Key), callbackId);

                    return;
                }
            }
            
            try
            {
                // Exceptions from the SocketClientItem constructor are mapped to codes: socket and
                // IO errors to SocketException, anything else to Unknown.
                var guid = Guid.NewGuid();
                _clients.TryAdd(guid, new SocketClientItem(host, port, this, LoggerFactory));
                _pluginLogger.Debug($"Created socket ip={host}, port={port} uuid={guid}");

                var result = new PluginResult(PluginResult.Status.OK, guid);
                DispatchCommandResult(result, callbackId);
            }
            catch (SocketException soex)
            {
                ProcessingErrorHandler(soex.Message, SocketClientExceptionType.SocketException, callbackId);
            }
            catch (IOException ioex)
            {
                ProcessingErrorHandler(ioex.Message, SocketClientExceptionType.SocketException, callbackId);
            }
            catch (Exception ex)
            {
                ProcessingErrorHandler(ex.Message, SocketClientExceptionType.Unknown, callbackId);
            }
        }

        /// <summary>
        /// Returns the new Guid. It returns Guid.Empty for a blank address or any exception, and
        /// also when a connected client for the same address exists, unlike createConnect, which
        /// hands back that client's key.
        /// </summary>
        public Guid createConnectEx(string ipAddress, int ipPort)
        {
            if (String.IsNullOrWhiteSpace(ipAddress))
            {
                return Guid.Empty;
            }

            foreach (var client in _clients)
            {
                if (client.Value.EqualsAddress(ipAddress, ipPort) && client.Value.IsConnected())
                {
                    _pluginLogger.Debug(Color.Yellow, $"Socket reuseed for ip={ipAddress}, port={ipPort}, uiid={client.Key}");
                    return Guid.Empty;
                }
            }

            try
            {
                var guid = Guid.NewGuid();
                _clients.TryAdd(guid, new SocketClientItem(ipAddress, ipPort, this, LoggerFactory));
                _pluginLogger.Debug($"Created socket ip={ipAddress}, port={ipPort} uuid={guid}");

                var result = guid;
                return result;
            }
            catch (Exception)
            {
                return Guid.Empty;
            }
        }

        public void destroyConnect(string json)
        {
            // OK is sent whether or not args[0] parses or names a client.
            var args = JsonToArray(json);
            Guid key;
            if (Guid.TryParse(args[0], out key))
            {
                DisconnectClient(key);
            }
            DispatchCommandResult(new PluginResult(PluginResult.Status.OK));

        }

        public void destroyConnectEx(Guid guid)
        {
            DisconnectClient(guid);
        }

        public void destroyAll(string json)
        {
            // ConcurrentDictionary allows removal while it is enumerated, so each client found is
            // removed and disposed in turn.
            foreach (var client in _clients)
            {
                DisconnectClient(client.Key);
            }
            DispatchCommandResult(new PluginResult(PluginResult.Status.OK));
        }

        public void sendCommand(string json)
        {
            var param = JsonToArray(json);

            // Arguments are [command, guid, async flag, due time]; the last two are optional.
            var command = param[0];

            Guid guid;
            // This error goes to the current command's callback because the array's callback id is
            // read only after the guid parses.
            if (!Guid.TryParse(param[1], out guid))
            {
                FileLogger.Log("SocketClientPlugin->sendCommand1: Socket does not exist", FileLogger.LogSection.CommunicationErrors);
                ProcessingErrorHandler("Socket does not exist", SocketClientExceptionType.SocketDoesNotExist, this.CurrentCommandCallbackId);
                return;
            }

            var callbackId = GetCallbackId(param);

            if (String.IsNullOrWhiteSpace(command))
            {
                FileLogger.Log("SocketClientPlugin->sendCommand: Expected one non-empty string argument", FileLogger.LogSection.CommunicationErrors);
                ProcessingErrorHandler("Expected one non-empty string argument", SocketClientExceptionType.ExpectedEmptyArgument, callbackId);
                return;
            }

            if (!_clients.ContainsKey(guid))
            {
                FileLogger.Log("SocketClientPlugin->sendCommand2: Socket does not exist", FileLogger.LogSection.CommunicationErrors);
                ProcessingErrorHandler("Socket does not exist", SocketClientExceptionType.SocketDoesNotExist, callbackId);
                return;
            }

            var asynResponse = false;
            if (param.Length > 2)
            {
                // A value that does not parse leaves asynResponse false.
                Boolean.TryParse(param[2], out asynResponse);
            }

            var dueTime = 100;

            if (param.Length > 3)
            {
                // TryParse sets dueTime to 0, not 100, when param[3] is present but not a number.
                Int32.TryParse(param[3], out dueTime);
            }

            var clientItem = _clients[guid];
            // No result is dispatched here; the CommandItem carries the callback id to the client
            // item.
            clientItem.SendCommand(new CommandItem(command, callbackId, asynResponse, dueTime));
        }

        /// <summary>
        /// Returns an empty string for a blank command or an unknown guid; otherwise the client
        /// item's reply, in synchronous mode with a due time of 100.
        /// </summary>
        public string sendCommandEx(Guid guid, string command)
        {
            if (String.IsNullOrWhiteSpace(command) || !_clients.ContainsKey(guid))
            {
                return "";
            }

            const bool asynResponse = false;

            const int dueTime = 100;

            string response = "";

            var clientItem = _clients[guid];
            // The CommandItem gets an empty string in the position where sendCommand passes a
            // callback id.
            return clientItem.SendCommandEx(new CommandItem(command, response, asynResponse, dueTime));
        }

        private void DisconnectClient(Guid key)
        {
            // ContainsKey is only an early exit and TryRemove decides, so when two calls race for
            // one key, only the one that removes it disposes the item.
            if (!_clients.ContainsKey(key))
            {
                return;
            }

            SocketClientItem removedItem;
            if (_clients.TryRemove(key, out removedItem))
            {
                removedItem.Dispose();
                _pluginLogger.Debug($"Socket Destroyed. uuid={key}");
            }
        }
       
        /// <summary>
        /// Expects [port, broadcastIp, message, timeout]. int.Parse throws on a missing or
        /// non-numeric port or timeout. The identify requests are the library's own, sent to the
        /// broadcast address of broadcastIp (a /24 unless it is one already), the port standing
        /// for the requests without one of their own.
        /// </summary>
        public void sendBroadcastIdentify(string json)
        {
            var param = JsonToArray(json);
            var callbackId = GetCallbackId(param);

            var port = Int32.Parse(param[0]);
            var broadcastIp = param[1];
            var message = param[2];
            var timeout = Int32.Parse(param[3]);

            var handler = new BroadcastHandler(this);
            handler.ProccessIdentify(broadcastIp, "null", port, 0, callbackId);
        }

        /// <summary>
        /// Expects [deviceIp, port, message, timeout]: the message goes to the /24 broadcast
        /// address of each address of this machine, on the port and on each identify request's
        /// own port. The device address is not read.
        /// </summary>
        public void sendUdpSetupQuery(string json)
        {
            var param = JsonToArray(json);
            var callbackId = GetCallbackId(param);

            var deviceIp = param[0];
            var message = param[2];
            // param[3] must be numeric, since Int32.Parse throws otherwise; the port in param[1]
            // is parsed the same way in the call below.
            var timeout = Int32.Parse(param[3]);

            var handler = new BroadcastHandler(this);
            handler.ProccessLantronixSetup(message, "null", Int32.Parse(param[1]), callbackId);
        }

        /// <summary>
        /// Null until startMonitorMode; monitorStatus and monitorSend test this field to know
        /// whether the server runs.
        /// </summary>
        private MonitorModeHandler _monitorModeHandler;

        /// <summary>
        /// Starts the monitor mode server once. Each request a monitor client (a PC) sends reaches
        /// the page on this call's callback id, kept for them, as {response, guid}.
        /// </summary>
        public void startMonitorMode(string json)
        {
            // Later calls do nothing, so the first call's callback id keeps receiving every client
            // request.
            if (_monitorModeHandler == null)
            {
                _monitorModeHandler = new MonitorModeHandler(this, LoggerFactory.Create("Monitor Mode", "Information"), GetCallbackId(json));
                _monitorModeHandler.Start();
            }
        }

        /// <summary>
        /// Where monitor clients reach this machine, and whether the server runs.
        /// </summary>
        public void monitorStatus(string json)
        {
            var info = new PcMonitorModeInfo
            {
                Message = _monitorModeHandler != null ? "Monitor mode started" : "Monitor mode stopped",
                IpAddress = VirtualDevicePlugin.LocalIPAddress(),
                Port = MonitorModeHandler.Port
            };
            DispatchCommandResult(new PluginResult(PluginResult.Status.OK, info), GetCallbackId(json));
        }

        /// <summary>
        /// Expects [message, guid]: the answer to the monitor client that the guid names.
        /// </summary>
        public void monitorSend(string json)
        {
            var param = JsonToArray(json);
            var callbackId = GetCallbackId(param);
            // Before the server starts, the error goes back on this call's own callback.
            if (_monitorModeHandler == null)
            {
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR, "Monitor mode is not started"), callbackId);
                return;
            }
            _monitorModeHandler.SendAnswer(param[0], param[1], callbackId);
        }

        /// <summary>
        /// Logs the error, then sends the page a JSON_EXCEPTION result whose SocketClientException
        /// holds the message and code.
        /// </summary>
        private void ProcessingErrorHandler(string errorMessage, SocketClientExceptionType code, string callbackId)
        {
            _pluginLogger.Error(BuildLine(errorMessage));
            var socketException = new SocketClientException(errorMessage, code);
            DispatchCommandResult(new PluginResult(PluginResult.Status.JSON_EXCEPTION, socketException), callbackId);
        }

        /// <summary>
        /// Wraps the message in a one-element array for the logger's Error call.
        /// </summary>
        private static string[] BuildLine(string errorMessage)
        {
            return new[] { errorMessage};
        }

        public override void Dispose()
        {
            // Every client is disposed and the map cleared, then the monitor handler is disposed;
            // an exception at any step is swallowed and the steps after it are skipped.
            base.Dispose();
            try
            {
                foreach (var client in _clients)
                {
                    client.Value.Dispose();
                }
                _clients.Clear();
                if (_monitorModeHandler != null)
                {
                    _monitorModeHandler.Dispose();
                }
            }
            catch 
            {
            }
        }
    }
}
