using System;
using System.IO;
using System.Runtime.Serialization;
using CefSharp.WinForms;
using Obmevan.CordovaLib;
using Obmevan.Logger;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The page bridge as MainView joins it: WindowsNotify -> NativeExecution -> plugin action,
    /// the result going back as the script printed by the browser stand-in.
    /// </summary>
    public class ProgramTests
    {
        private static string PageCall(string service, string action, string callbackId, string args)
        {
            var loggerFactory = new FakeLoggerFactory();
            var configHandler = new ConfigHandler();
            configHandler.LoadAppPackageConfig();
            // A Control needs an X display; the bridge needs only the browser's script output.
            var browser = (ChromiumWebBrowser) FormatterServices.GetUninitializedObject(typeof(ChromiumWebBrowser));
            var windowsNotify = new ScriptNotifyObject(new NativeExecution(browser, loggerFactory), configHandler, loggerFactory);
            var output = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(output);
            try {
                windowsNotify.Exec(service, action, callbackId, args);
            }
            finally {
                Console.SetOut(stdout);
            }
            return output.ToString();
        }

        [Fact]
        public void PageCallReachesItsActionAndTheResultCarriesItsCallbackId()
        {
            var script = PageCall("NetworkStatus", "getConnectionInfo", "NetworkStatus7", "[]");
            Assert.StartsWith("cordova.callbackFromNative(\"NetworkStatus7\",true,1,[\"", script);
            // The callback is kept, so later changes of the network reach the page too.
            Assert.EndsWith("],true);", script.TrimEnd());
        }

        [Fact]
        public void UnknownServiceOrActionGetsItsErrorResult()
        {
            Assert.StartsWith("cordova.callbackFromNative(\"Nope1\",false,2,", PageCall("Nope", "getConnectionInfo", "Nope1", "[]"));
            Assert.StartsWith("cordova.callbackFromNative(\"Nope2\",false,7,", PageCall("NetworkStatus", "nope", "Nope2", "[]"));
        }
    }
}
