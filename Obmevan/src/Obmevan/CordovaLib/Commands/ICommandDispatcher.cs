/*
 * Contract for sending a plugin result to a callback id, given whole or as a status plus payload,
 * and for invoking a named script.
 */
namespace Obmevan.CordovaLib.Commands
{
    public interface ICommandDispatcher
    {
        void InvokeCustomScript(ScriptCallback script, bool removeHandler);
        void DispatchCommandResult(PluginResult result, string callbackId = "");
        void DispatchCommandResult(PluginResult.Status status, object obj, string callbackId = "");
    }
}
