using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Obmevan.CordovaLib.Plugin.NetworkSettingsInfrastructure
{
    /// <summary>
    /// The machine's network adapters and their MAC addresses, which the licence is bound to.
    /// A MAC is given as colon-separated hex ("00:1a:2b:3c:4d:5e"); an empty string means none.
    /// </summary>
    public class NetworkAdapterService
    {
        public class MacString
        {
            private readonly PhysicalAddress _mac;

            public MacString(PhysicalAddress mac)
            {
                _mac = mac;
            }

            public string GetMacEx()
            {
                var bytes = _mac == null ? new byte[0] : _mac.GetAddressBytes();
                return string.Join(":", bytes.Select(b => b.ToString("x2")));
            }
        }

        public class NetworkModel : MacString
        {
            public NetworkModel(PhysicalAddress mac, string descr) : base(mac)
            {
                Descr = descr;
            }

            public string Descr { get; private set; }
        }

        /// <summary>
        /// The adapters that have a MAC address, those that are up first, wired before the others.
        /// </summary>
        private static NetworkInterface[] Adapters()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(adapter => adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && adapter.GetPhysicalAddress().GetAddressBytes().Any(b => b != 0))
                .OrderBy(adapter => adapter.OperationalStatus != OperationalStatus.Up)
                .ThenBy(adapter => adapter.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                .ToArray();
        }

        /// <summary>
        /// The adapter the machine is known by; one with no MAC when there is none.
        /// </summary>
        public NetworkModel GetBestModel()
        {
            var adapter = Adapters().FirstOrDefault();
            return adapter == null
                ? new NetworkModel(null, String.Empty)
                : new NetworkModel(adapter.GetPhysicalAddress(), adapter.Description);
        }

        public MacString[] GetListOfMac()
        {
            return Adapters().Select(adapter => new MacString(adapter.GetPhysicalAddress())).ToArray();
        }
    }
}
