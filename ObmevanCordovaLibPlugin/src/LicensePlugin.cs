/*
 * Exposes license commands to the script side. Each entry method parses its JSON argument array,
 * takes the callback id from it, runs one license operation and sends the outcome through
 * DispatchCommandResult. createDID derives a device ID from the MAC address of the adapter that
 * NetworkAdapterService picks. checkLID tries a license ID against every MAC address in turn.
 * checkTrial returns a day count for a key phrase. License results are sent with OK status even
 * when they are not valid, so the caller must inspect the returned JSON.
 */
using Obmevan.CordovaLib.Commands;
using Obmevan.CordovaLib.Plugin.NetworkSettingsInfrastructure;
using System;
using org.json;
using AMCLicense;
using Obmevan.CordovaLib.Plugin.FileInfrastructure;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin
{
    internal class LicensePlugin : BaseCommand
    {
        /// <summary>
        /// This single adapter service is created in the constructor and shared by createDID and
        /// checkLID.
        /// </summary>
        readonly NetworkAdapterService _networkAdapterService;
        public LicensePlugin(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
            _networkAdapterService = new NetworkAdapterService();
        }

        public void createDID(string json)
        {
            var args = JsonToArray(json);
            string callbackId = GetCallbackId(args);

            NetworkAdapterService.NetworkModel net = _networkAdapterService.GetBestModel();

            string mac = net.GetMacEx();
            string DeviceID = "[DEVICE CODE WAS NOT GENERATED]";
            string DeviceDescr = "[NOT FOUND]";
            
            // The placeholder ID and description are replaced only when the chosen adapter has a
            // non-empty MAC.
            if (mac != String.Empty)
            {
                var licenseService = new com.mt.Torretia.common.licensing.service.LicenseService(mac);
                DeviceID = licenseService.generateDID();
                DeviceDescr = net.Descr;
            }

            // The reply is a JSON string with the keys deviceID and deviceDescr. It carries OK
            // status even when it holds the placeholder texts.
            JSONObject Did = new JSONObject();
            Did.accumulate("deviceID", DeviceID);
            Did.accumulate("deviceDescr", DeviceDescr);
            var result = new PluginResult(PluginResult.Status.OK, Did.toString());
            DispatchCommandResult(result, callbackId);
        }

        public void checkLID(string json)
        {
            var args = JsonToArray(json);
            string callbackId = GetCallbackId(args);

            // The first argument is the license ID, and blank or whitespace-only input is checked
            // as an empty string.
            string lid = args[0];
            if (String.IsNullOrWhiteSpace(args[0]) || String.IsNullOrWhiteSpace(lid))
            {
                lid = "";
            }
            com.mt.Torretia.common.licensing.service.LicenseService licenseService = null;
            // This starts from a fresh License, so if there are no MAC addresses at all, that
            // default object is what gets reported.
            var resultLicense = new com.mt.Torretia.common.licensing.model.License();

            NetworkAdapterService.MacString[] macList = _networkAdapterService.GetListOfMac();
            
            // The first MAC for which the license is valid wins, and the method returns right
            // after sending it. Otherwise the last MAC's result is sent below. For example, with
            // MACs A and B and a license valid only for B, A's result is discarded and B's is
            // sent.
            foreach (var macItem in macList)
            {
                var mac = macItem.GetMacEx();
                licenseService = new com.mt.Torretia.common.licensing.service.LicenseService(mac);

                resultLicense = licenseService.checkLID(lid);

                if (resultLicense.isValid())
                {
                    JSONObject result1 = new JSONObject(resultLicense);
                    var result = new PluginResult(PluginResult.Status.OK, result1.toString());
                    DispatchCommandResult(result, callbackId);
                    return;
                }
            }
            JSONObject result2 = new JSONObject(resultLicense);
            var result3 = new PluginResult(PluginResult.Status.OK, result2.toString());
            DispatchCommandResult(result3, callbackId);
        }

        public void checkTrial(string json) 
        {
            var args = JsonToArray(json);
            string callbackId = GetCallbackId(args);

            try
            {
                const string buildType = "release";

                string keyPhrase = args[0];

                // The day count is sent as an integer message. Any exception during the check
                // results in an ERROR result with no message.
                int trialDays = AMCLicense.Program.Check(keyPhrase);
                var result = new PluginResult(PluginResult.Status.OK, trialDays);
                DispatchCommandResult(result, callbackId);
            }
            catch (Exception e)
            {
                var result = new PluginResult(PluginResult.Status.ERROR);
                DispatchCommandResult(result, callbackId);
            }
        }
    }
}
