/*
 * Keeps the static registry of emulated instruments and the port counter that numbers them. Init
 * creates the empty list, and Add builds emulators for a requested instrument type, gives each its
 * own port from GetNewPort and appends them. GetDevice finds a device by port, and Destroy empties
 * the list and restarts numbering. DeviceConfig pairs an emulator with its type and port, and for
 * an ASM21L unit AsmConfig builds the sub-emulators for its three slots and registers them with
 * the unit.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    public class VirtualConfiguration
    {
        /// <summary>
        /// Maps the names accepted as createVirtualDevice's first argument to instrument types; a
        /// name not found here leaves the plugin at NONE.
        /// </summary>
        public static Dictionary<string, EInstrType> InstrDict = new Dictionary<string, EInstrType>(){
            { "All", EInstrType.All },
            { "None", EInstrType.NONE },
            { "P61L", EInstrType.P61L },
            { "UVD21L", EInstrType.UVD21L },
            { "ASM21L", EInstrType.ASM21L } };

        private const int defaultPort = 10010;

        /// <summary>
        /// Shared by all devices. GetNewPort increments before returning, so after Init the first
        /// port handed out is 10011, then 10012, and so on.
        /// </summary>
        private static int currentPort = defaultPort;

        internal static int GetNewPort() { return ++currentPort; }
        /// <summary>
        /// Null until Init and again after Destroy. GetDevices, GetDevice, GetSize and Add all read
        /// it, so Init has to come first.
        /// </summary>
        private static DeviceList Devices = null;

        public class DeviceList : List<DeviceConfig>
        {
            public DeviceList() : base() { }
            public DeviceList(DeviceConfig[] items)
            {
                foreach (DeviceConfig item in items)
                {
                    Add(item);
                }
            }
        }

        public static DeviceList GetDevices() { return Devices; }

        /// <summary>
        /// Linear search by port; returns null when no device has that port.
        /// </summary>
        public static DeviceConfig GetDevice(int port)
        {
            for (int i = 0; i < Devices.Count; i++)
            {
                if (port == Devices[i].GetPort())
                    return Devices[i];
            }
            return null;
        }

        public static int GetSize() { return Devices.Count; }

        [DataContract(Name = "DeviceConfig")]
        public class DeviceConfig
        {
            private EInstrType _type;

            // Exception in serializator for abstract BaseEmulator - so no data contract for _device.
            private BaseEmulator _device;

            /// <summary>
            /// Only the port is marked for data-contract serialization; the type and the emulator
            /// are not.
            /// </summary>
            [DataMember(Name = "_port")]
            private int _port;

            public EInstrType GetInstrType() { return _type; }
            public BaseEmulator GetDevice() { return _device; }

            public int GetPort() { return _port; }

            public string GetIdentify() { return _device.GetIdentify(); }

            public bool IsSubDevice() { return _device.IsSubDevice(); }

            /// <summary>
            /// Wraps an emulator that already has a port. AsmConfig uses it for sub-devices so that
            /// no second port is drawn for them.
            /// </summary>
            private DeviceConfig(EInstrType type, BaseEmulator device, int port)
            {
                _type = type;
                _device = device;
                _port = port;
            }

            /// <summary>
            /// The next port is taken before the emulator is built, so the emulator and its config
            /// share one number. param1 reaches only the UVD21L emulator, and for KVALVE_6_2 or any
            /// unlisted type the device stays null.
            /// </summary>
            public DeviceConfig(EInstrType type, string param1 = "")
            {
                _type = type;
                _port = GetNewPort();
                switch (_type)
                {
                    case EInstrType.ASM21L: _device = new ASM21LEmulator(_port); break;
                    case EInstrType.UVD21L: _device = new UVD21LEmulator(_port, param1); break;
                    case EInstrType.P61L: _device = new P61LEmulator(_port); break;
                    case EInstrType.KVALVE_6_6: _device = new KValveEmulator(_port, _type); break;
                    case EInstrType.KVALVE_6_2: break;
                }
            }

            /// <summary>
            /// The slot index i (0 left, 1 middle, 2 right) goes to each sub-emulator and to
            /// SetSubDevice. The returned list is not added to Devices here; Add does that.
            /// </summary>
            public DeviceList AsmConfig(EInstrType left, EInstrType middle, EInstrType right)
            {
                if (_type != EInstrType.ASM21L) throw new Exception("Only for ASM!");

                DeviceList result = new DeviceList();
                EInstrType[] ports = { left, middle, right};
               

                for (int i = 0; i< ports.Length; i++)
                {
                    BaseSubEmulator subDevice = null;
                    // A port is drawn for every slot, even when the type builds nothing. ASM_10P,
                    // ASM_UVD21S, ASM_S295 and unlisted types therefore still use up a number.
                    int port = GetNewPort();

                    switch (ports[i])
                    {
                        case EInstrType.ASM_20P:
                            subDevice = new P41SEmulator((ASM21LEmulator)_device, port, i);
                            break;
                        case EInstrType.KVALVE_6_2:
                        case EInstrType.KVALVE_6_6:
                            {
                                subDevice = new KValveEmulator((ASM21LEmulator)_device, port, i, ports[i]);
                                break;
                            }
                        case EInstrType.ASM_VVALVE_6_2:
                        case EInstrType.ASM_VVALVE_6_6:
                        case EInstrType.ASM_VVALVE_10_10:
                            {
                                subDevice = new VValveEmulator((ASM21LEmulator)_device, port, i, ports[i]);
                                break;
                            }
                        case EInstrType.ASM_10P:
                            break;

                        case EInstrType.ASM_UVD21S:
                            break;

                        case EInstrType.ASM_S295:
                            break;

                    }
                    // Empty slots add no config and are not registered with the unit.
                    if(subDevice != null)
                    {
                        ((ASM21LEmulator)_device).SetSubDevice(i, subDevice);
                        result.Add(new DeviceConfig(ports[i], subDevice, port));
                    }

                }
                return result;
            }
        }

        /// <summary>
        /// Creates devices for the requested type and appends them to Devices. P61L adds one pump,
        /// UVD21L one detector, ASM21L one ASM unit with its sub-devices (pump, two valves), NONE
        /// nothing, and All the full demo set: a pump, a detector and two ASM units with their
        /// sub-devices.
        /// </summary>
        public static DeviceList Add(EInstrType initInstruments, string param1 = "")
        {
            DeviceList newDevices = new DeviceList();
            switch (initInstruments)
            {
                case EInstrType.P61L:
                case EInstrType.UVD21L:
                    {
                        newDevices.Add(new DeviceConfig(initInstruments, param1));
                        break;
                    }
                case EInstrType.NONE:
                    break;

                // ASM21L, All and any other unmatched type land here. After a fresh Init, All
                // numbers devices in creation order: pump 10011, detector 10012, first ASM 10013
                // with slots 10014-10016, and second ASM 10017 with slots 10018-10020.
                default:
                    {
                        if (initInstruments == EInstrType.All)
                        {
                            newDevices.Add(new DeviceConfig(EInstrType.P61L));
                            newDevices.Add(new DeviceConfig(EInstrType.UVD21L));
                        }
                        DeviceConfig asm20 = new DeviceConfig(EInstrType.ASM21L);
                        newDevices.Add(asm20);
                        newDevices.AddRange(
                            asm20.AsmConfig(
                                EInstrType.ASM_20P,
                                EInstrType.ASM_VVALVE_6_2,
                                EInstrType.ASM_VVALVE_6_6
                                ));
                        // Every type except All stops after the first ASM unit.
                        if (initInstruments != EInstrType.All)
                        {
                            break;
                        }

                        DeviceConfig asm52 = new DeviceConfig(EInstrType.ASM21L);
                        newDevices.Add(asm52);
                        newDevices.AddRange(
                            asm52.AsmConfig(
                                EInstrType.KVALVE_6_6, EInstrType.KVALVE_6_6, EInstrType.KVALVE_6_6
                                ));
                        break;
                    }
            }

            // Devices keeps every device added until Destroy. The return value holds only this
            // call's devices, which the plugin starts handlers for.
            Devices.AddRange(newDevices);
            return newDevices;
        }

        /// <summary>
        /// Does nothing when the list already exists, so a repeated call keeps the devices and
        /// continues the port numbering.
        /// </summary>
        public static void Init()
        {
            if (Devices == null)
            {
                Devices = new DeviceList();
                currentPort = defaultPort;
            }
        }

        /// <summary>
        /// Resetting the counter makes the next Init and Add hand out ports from 10011 again.
        /// </summary>
        public static void Destroy()
        {
            if(Devices != null)
            {
                Devices.Clear();
                Devices = null;
                currentPort = defaultPort;
            }
        }
    }
}
