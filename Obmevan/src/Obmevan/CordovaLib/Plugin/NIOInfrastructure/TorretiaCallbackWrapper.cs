/*
 * Forwards each success or error overload to the dispatcher as an OK or ERROR plugin result,
 * addressed to the callback id given at construction. JSON objects, arrays and other content are
 * sent as their string form.
 */
using System;
using com.mt.Torretia.common.nio.socket.model;
using Obmevan.CordovaLib.Commands;

namespace Obmevan.CordovaLib.Plugin.NIOInfrastructure
{
    /// <summary>
    /// Turns the library's success/error notifications into the plugin's result for one page
    /// callback id.
    /// </summary>
    public class TorretiaCallbackWrapper : TorretiaCallback
    {
        protected ICommandDispatcher _commandDispatcher;
        protected String _callbackId;

        public TorretiaCallbackWrapper(ICommandDispatcher commandDispatcher, String callbackId)
        {
            _commandDispatcher = commandDispatcher;
            _callbackId = callbackId;
        }

        public virtual void success(org.json.JSONObject message)
        {
            success(message.toString());
        }

        public virtual void success(org.json.JSONArray message)
        {
            success(message.toString());
        }

        /// <summary>
        /// Every success overload that carries a message ends up here through a virtual call, so
        /// overriding this method changes what all of them send.
        /// </summary>
        public virtual void success(string message)
        {
            _commandDispatcher.DispatchCommandResult(PluginResult.Status.OK, message, _callbackId);
        }

        public virtual void success(object content)
        {
            // Null content is sent as a null message instead of throwing on ToString.
            success(content == null ? null : content.ToString());
        }

        public virtual void success()
        {
            // Sends an OK result with no message attached.
            _commandDispatcher.DispatchCommandResult(new PluginResult(PluginResult.Status.OK), _callbackId);
        }

        public virtual void error(org.json.JSONObject message)
        {
            error(message.toString());
        }

        public virtual void error(string message)
        {
            _commandDispatcher.DispatchCommandResult(PluginResult.Status.ERROR, message, _callbackId);
        }

        /// <summary>
        /// Does nothing at this level; a subclass may override it.
        /// </summary>
        public virtual void sendResult()
        {
        }
    }
}
