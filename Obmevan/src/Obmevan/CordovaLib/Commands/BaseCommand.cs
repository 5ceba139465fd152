using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Commands
{
    /// <summary>
    /// Base of every plugin. An action is a public method taking one string: a JSON array of the
    /// page's arguments with the callback id as its last element. Results go out through
    /// OnCommandResult (and scripts through OnCustomScript) to whoever runs the page.
    /// </summary>
    public abstract class BaseCommand : ICommandDispatcher, IDisposable
    {
        public event EventHandler<PluginResult> OnCommandResult;
        public event EventHandler<ScriptCallback> OnCustomScript;

        /// <summary>
        /// The callback id of the call being run; results dispatched without an id go to it.
        /// </summary>
        public string CurrentCommandCallbackId { get; set; }

        protected ILoggerFactory LoggerFactory { get; private set; }

        protected BaseCommand()
        {
        }

        protected BaseCommand(ILoggerFactory loggerFactory)
        {
            LoggerFactory = loggerFactory;
        }

        /// <summary>
        /// Splits a JSON array into its elements: strings as they are, anything else (nested
        /// arrays, objects, numbers) as its JSON text, so it can be parsed again.
        /// </summary>
        public string[] JsonToArray(string json)
        {
            var serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            var items = serializer.Deserialize<ArrayList>(json);
            return items.Cast<object>().Select(item =>
                item == null ? null :
                item is string ? (string)item :
                item is bool ? ((bool)item ? "true" : "false") :
                item is IConvertible && !(item is IEnumerable) ? Convert.ToString(item, CultureInfo.InvariantCulture) :
                serializer.Serialize(item)).ToArray();
        }

        /// <summary>
        /// The callback id is the last element of the action's arguments.
        /// </summary>
        public string GetCallbackId(string[] args)
        {
            return args.Length > 0 ? args[args.Length - 1] : CurrentCommandCallbackId;
        }

        public string GetCallbackId(string json)
        {
            return GetCallbackId(JsonToArray(json));
        }

        public void InvokeCustomScript(ScriptCallback script, bool removeHandler)
        {
            var handler = OnCustomScript;
            if (handler != null)
            {
                handler(this, script);
            }
        }

        public void DispatchCommandResult(PluginResult result, string callbackId = "")
        {
            result.CallbackId = string.IsNullOrEmpty(callbackId) ? CurrentCommandCallbackId : callbackId;
            var handler = OnCommandResult;
            if (handler != null)
            {
                handler(this, result);
            }
        }

        public void DispatchCommandResult(PluginResult.Status status, object obj, string callbackId = "")
        {
            DispatchCommandResult(new PluginResult(status, obj), callbackId);
        }

        public virtual void Dispose()
        {
        }
    }
}
