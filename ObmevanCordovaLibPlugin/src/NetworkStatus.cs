/*
 * Reports the device's network connection type to the page as one of a few strings. A call to
 * getConnectionInfo sets the shared _hasCallback flag and sends the current type at once. After
 * that, each availability change raised by the system sends a new type through the same kept
 * callback. Before that first call, change events send nothing.
 */
using System.Collections.Generic;
using System.Linq;

using System.Net.NetworkInformation;

using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin
{
    public class NetworkStatus : BaseCommand
    {
        /* connection types recognized by this plugin */
        private const string UNKNOWN = "unknown";
        private const string ETHERNET = "ethernet";
        private const string WIFI = "wifi";
        private const string CELL_2G = "2g";
        private const string CELL_3G = "3g";
        private const string CELL_4G = "4g";
        private const string NONE = "none";
        private const string CELL = "cellular";

        /// <summary>
        /// Set by getConnectionInfo and never cleared; until then updateConnectionType sends
        /// nothing.
        /// </summary>
        private bool _hasCallback;

        /// <summary>
        /// The subscription is made here, before any callback exists, which is why updates are
        /// gated by _hasCallback.
        /// </summary>
        public NetworkStatus(ILoggerFactory logger) : base(logger)
        {
            // add a handler to action when a network status change occurs.
            NetworkChange.NetworkAvailabilityChanged +=
                new NetworkAvailabilityChangedEventHandler(OnNetworkAvailabilityChanged);
        }

        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            // A loss of availability is reported as none without scanning adapters.
            if (!e.IsAvailable)
            {
                updateConnectionType(NONE);
                return;
            }
            updateConnectionType(checkConnectionType());
        }

        public void getConnectionInfo(string empty)
        {
            _hasCallback = true;
            updateConnectionType(checkConnectionType());
        }

        /// <summary>
        /// Loopback and tunnel adapters and any adapter that is not up are ignored. If none remain,
        /// FirstOrDefault gives the enum's zero value, which matches no case, so the result is
        /// unknown rather than none.
        /// </summary>
        private string checkConnectionType()
        {
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                return NONE;

            // get and iterate conenctions
            var connections = new List<NetworkInterfaceType>();

            var networkIntefaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in networkIntefaces)
            {
                if (adapter.OperationalStatus == OperationalStatus.Up && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && adapter.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                {
                    connections.Add(adapter.NetworkInterfaceType);
                }
            }

            // Only the first up adapter in enumeration order decides the result. Ethernet maps to
            // "ethernet", wireless to "wifi", mobile broadband to "cellular"; anything else is
            // reported as "unknown".
            switch (connections.Distinct().FirstOrDefault())
            {
                case NetworkInterfaceType.Ethernet:
                    return ETHERNET;
                case NetworkInterfaceType.Wireless80211:
                    return WIFI;
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                    return CELL;
                default:
                    return UNKNOWN;
            }
        }

        private void updateConnectionType(string type)
        {
            if (_hasCallback)
            {
                var result = new PluginResult(PluginResult.Status.OK, type);
                // KeepCallback keeps the page's callback open so later change events can reuse it.
                result.KeepCallback = true;
                DispatchCommandResult(result);
            }
        }
    }
}
