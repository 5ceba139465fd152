using Obmevan.Logger;

namespace Obmevan.CordovaLib
{
    /// <summary>
    /// The object the page sees as "WindowsNotify": its cordova.js calls
    /// WindowsNotify.exec(service, action, callbackId, argsJson) for each plugin call.
    /// </summary>
    public class ScriptNotifyObject
    {
        private readonly NativeExecution _nativeExecution;
        private readonly ConfigHandler _configHandler;
        private readonly ILogger _logger;

        public ScriptNotifyObject(NativeExecution nativeExecution, ConfigHandler configHandler, ILoggerFactory loggerFactory)
        {
            _nativeExecution = nativeExecution;
            _configHandler = configHandler;
            _logger = loggerFactory.GetSystemLog();
        }

        public void Exec(string service, string action, string callbackId, string args)
        {
            // Logged before the check, so refused calls also appear, with their raw argument JSON.
            _logger.Debug(string.Format("{0}.{1} {2} {3}", service, action, callbackId, args));
            // A service not listed as a feature never reaches ProcessCommand. The page's callback
            // gets CLASS_NOT_FOUND_EXCEPTION instead.
            if (!_configHandler.IsPluginAllowed(service)) {
                _nativeExecution.SendResult(new PluginResult(PluginResult.Status.CLASS_NOT_FOUND_EXCEPTION) {CallbackId = callbackId});
                return;
            }
            _nativeExecution.ProcessCommand(service, action, callbackId, args);
        }
    }
}
