/*
 * Holds shared string keys, messages and numeric limits as compile-time constants, grouped by
 * area: logger tags, action names and result keys for the wifi plugin, device error messages, and
 * names and paths used with HDF5 files. Nothing here runs; the class only groups values under one
 * name, and the private constructor together with sealed keeps it from being created or extended.
 */
using System;
namespace com.mt.Torretia.common
{
    public sealed class Constants : global::java.lang.Object
    {
        /// <summary>
        /// Being const, every value here is copied into each caller when that caller is compiled,
        /// so changing one needs a rebuild of the assemblies that use it, not just of this one.
        /// </summary>
        public const string LOGGER_TAG = "CordovaPluginSocketClientPlugin";
        public const string WIFI_LOGGER_TAG = "CordovaPluginWifiInfoPlugin";
        public const string PLUGIN_ACTION_NAME_WIFI_INFO = "getWifiDetails";
        public const string PLUGIN_ACTION_NAME_WIFI_SWITCH = "switchWifiNetwork";
        public const string PLUGIN_KEY_WIFI_BSSID = "BSSID";
        public const string PLUGIN_KEY_WIFI_HIDDEN_SSID = "HiddenSSID";
        public const string PLUGIN_KEY_WIFI_SSID = "SSID";
        public const string PLUGIN_KEY_WIFI_MAC_ADDRESS = "MacAddress";
        public const string PLUGIN_KEY_WIFI_IP_ADDRESS_INT = "IpAddressInt";
        public const string PLUGIN_KEY_WIFI_NETWORK_ID = "NetworkId";
        public const string PLUGIN_KEY_WIFI_RSSI = "RSSI";
        public const string PLUGIN_KEY_WIFI_LEVEL = "level";
        public const string PLUGIN_KEY_WIFI_LINK_SPEED = "LinkSpeed";
        public const string PLUGIN_KEY_WIFI_AVAILABLE_NETWORKS = "availableNetworks";
        public const string PLUGIN_KEY_WIFI_SWITCH_RESULT = "result";
        public const string PLUGIN_KEY_WIFI_SELECTED_SSID_NOT_AVAILABLE_CODE = "SSID_NOT_AVAILABLE";
        public const string PLUGIN_KEY_WIFI_SWITCH_SUCCESS_CODE = "OK";
        public const string PLUGIN_KEY_WIFI_SWITCH_ERROR_CODE = "ERROR";
        /// <summary>
        /// This is the only long among the numbers, so code that reads it keeps a 64-bit value even
        /// though 1000 would fit in an int.
        /// </summary>
        public const long PLUGIN_KEY_WIFI_SWITCH_TIMEOUT = 1000L;
        public const int PLUGIN_KEY_WIFI_SWITCH_NETWORK_STATE_CHECK_COUNT = 3;
        /// <summary>
        /// Unlike the short keys above, these device codes are full readable sentences, so any code
        /// that compares against them must match the whole text exactly.
        /// </summary>
        public const string DEVICE_UNAVAILABLE_CODE = "Device unavailable";
        public const string DEVICE_TIMEOUT_CODE = "Response timeout is elapsed";
        public const string DEVICE_ALREADY_IN_QUEUE = "The command is already in queue";
        public const string DEVICE_CLEAN_COMMAND_POOL = "Clean command pool";
        /// <summary>
        /// A negative sentinel, so it can never equal a real length, which is always zero or more.
        /// </summary>
        public const int COMMUNICATION_UNKNOWN_RESPONSE_LENGTH = -1;
        /// <summary>
        /// string and global::System.String name the same type, so these HDF5 entries are ordinary
        /// string constants like those above.
        /// </summary>
        public const global::System.String HDF5_ATTRIBUTE_DATA_RATE = "datarate";
        public const global::System.String HDF5_ATTRIBUTE_DURATION = "duration";
        public const global::System.String HDF5_ATTRIBUTE_USERNAME = "username";
        public const global::System.String HDF5_ATTRIBUTE_SAMPLE_ID = "sampleId";
        public const global::System.String HDF5_ATTRIBUTE_START_TIME = "startTime";
        public const global::System.String HDF5_ATTRIBUTE_STATUS = "status";
        public const global::System.String HDF5_NEW_ATTR_MC_VERSION = "mcVersion";
        public const global::System.String HDF5_NEW_ATTR_MC_CONFIG = "mcConfiguration";
        public const global::System.String HDF5_NEW_ATTR_CREATED_BY = "createdBy";
        public const global::System.String HDF5_NEW_ATTR_COMMENT = "comment";
        public const global::System.String HDF5_NEW_ATTR_TRACES = "activeTraces";
        public const global::System.String HDF5_NEW_ATTR_PROGRAM = "program";
        public const global::System.String HDF5_ATTRIBUTE_INTEGRATIONS = "integrations";
        public const global::System.String HDF5_ATTRIBUTE_DATE = "date";
        /// <summary>
        /// Entries starting with a slash are absolute paths from the HDF5 file root, while the rest
        /// are bare names with no path.
        /// </summary>
        public const global::System.String HDF5_ATTRIBUTE_INFO = "/info";
        public const global::System.String HDF5_ATTRIBUTE_SETTINGS = "settings";
        public const global::System.String HDF5_PROGRAM = "/program";
        /// <summary>
        /// The three child paths repeat the HDF5_PROGRAM prefix literally, so renaming that group
        /// means editing all four strings together.
        /// </summary>
        public const global::System.String HDF5_PROGRAM_LINES = "/program/lines";
        public const global::System.String HDF5_PROGRAM_DEFINITION = "/program/definition";
        public const global::System.String HDF5_PROGRAM_INTEGRATIONS = "/program/integrations";
        public const global::System.String HDF5_ATTRIBUTE_DATA_TYPES = "__DATA_TYPES__";
        public const global::System.String HDF5_FILE_EXTENSION = ".h5";
        public const int HDF5_POINTS_COUNT_PER_PERIOD = 200;
        public const int ONE_SECOND_MS = 1000;

        /// <summary>
        /// Private, so no instance can be made; with sealed, members are only reached as
        /// Constants.NAME.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Constants()
        {
        }
    }
}
