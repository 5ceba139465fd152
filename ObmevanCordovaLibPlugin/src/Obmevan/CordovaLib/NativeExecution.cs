using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Script.Serialization;
using CefSharp.WinForms;
using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;

namespace Obmevan.CordovaLib
{
    /// <summary>
    /// Runs a page call on its plugin and sends each result back to the page as a script.
    /// </summary>
    public class NativeExecution
    {
        private readonly ChromiumWebBrowser _webView;
        private readonly ILoggerFactory _loggerFactory;
        private readonly HashSet<BaseCommand> _connected = new HashSet<BaseCommand>();
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        public NativeExecution(ChromiumWebBrowser webView, ILoggerFactory loggerFactory)
        {
            _webView = webView;
            _loggerFactory = loggerFactory;
        }

        /// <summary>
        /// Calls the plugin's public action with the arguments (a JSON array) and the callback id
        /// as their last element. An unknown service or action gets its error result.
        /// </summary>
        public void ProcessCommand(string service, string action, string callbackId, string args)
        {
            var command = CommandFactory.CreateByServiceName(service, _loggerFactory);
            if (command == null) {
                SendResult(new PluginResult(PluginResult.Status.CLASS_NOT_FOUND_EXCEPTION) {CallbackId = callbackId});
                return;
            }
            lock (_connected) {
                if (_connected.Add(command)) {
                    command.OnCommandResult += (s, result) => SendResult(result);
                    command.OnCustomScript += (s, script) => _webView.ExecuteScriptAsync(script.ScriptName);
                }
            }
            var method = command.GetType().GetMethod(action, BindingFlags.Instance | BindingFlags.Public, null, new[] {typeof(string)}, null);
            if (method == null) {
                SendResult(new PluginResult(PluginResult.Status.INVALID_ACTION) {CallbackId = callbackId});
                return;
            }
            var arguments = string.IsNullOrEmpty(args) ? new ArrayList() : _serializer.Deserialize<ArrayList>(args);
            arguments.Add(callbackId);
            command.CurrentCommandCallbackId = callbackId;
            try {
                method.Invoke(command, new object[] {_serializer.Serialize(arguments)});
            }
            catch (TargetInvocationException ex) {
                _loggerFactory.GetSystemLog().Error(service + "." + action + ": " + ex.InnerException.Message);
                SendResult(new PluginResult(PluginResult.Status.ERROR, ex.InnerException.Message) {CallbackId = callbackId});
            }
        }

        /// <summary>
        /// cordova.callbackFromNative(callbackId, isSuccess, status, [message], keepCallback); a
        /// message that is JSON goes as its value, any other text (blank text too) as a string.
        /// </summary>
        public void SendResult(PluginResult result)
        {
            string message;
            try {
                _serializer.DeserializeObject(result.Message);
                message = string.IsNullOrWhiteSpace(result.Message) ? _serializer.Serialize(result.Message) : result.Message;
            }
            catch (Exception) {
                message = _serializer.Serialize(result.Message);
            }
            _webView.ExecuteScriptAsync(string.Format("cordova.callbackFromNative({0},{1},{2},[{3}],{4});",
                _serializer.Serialize(result.CallbackId), result.IsSuccess ? "true" : "false", (int) result.Result,
                message, result.KeepCallback ? "true" : "false"));
        }
    }
}
