using System;
using System.Collections.Generic;
using System.Reflection;
using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;

namespace Obmevan.CordovaLib
{
    /// <summary>
    /// The plugins the page can call, by service name. Each is made once, with its
    /// ILoggerFactory constructor, and kept until DisposeCommands.
    /// </summary>
    public static class CommandFactory
    {
        /// <summary>
        /// Type.GetType throws here if a listed type or the Obmevan assembly cannot be loaded. The
        /// static initializer then fails, and the whole factory is unusable.
        /// </summary>
        private static readonly Dictionary<string, Type> Plugins = new Dictionary<string, Type> {
            { "NetworkStatus", typeof(Plugin.NetworkStatus) },
            { "HtmlToJpeg", Type.GetType("Obmevan.CordovaLib.Plugin.HtmlToJpegPlugin, Obmevan", true) },
            { "HDF5", Type.GetType("Obmevan.CordovaLib.Plugin.HDF5Plugin, Obmevan", true) },
            { "CSVFile", Type.GetType("Obmevan.CordovaLib.Plugin.CSVFilePlugin, Obmevan", true) },
            { "RunProgram", Type.GetType("Obmevan.CordovaLib.Plugin.RunProgramPlugin, Obmevan", true) },
            { "FileFromDatabase", typeof(Plugin.FileFromDatabasePlugin) },
            { "License", typeof(Plugin.LicensePlugin) },
            { "SocketClient", typeof(Plugin.SocketClientPlugin) },
            { "VirtualDevice", typeof(Plugin.VirtualDevicePlugin) },
        };

        private static readonly Dictionary<string, BaseCommand> Commands = new Dictionary<string, BaseCommand>();

        /// <summary>
        /// The plugin serving the service, or null when there is none.
        /// </summary>
        public static BaseCommand CreateByServiceName(string service, ILoggerFactory loggerFactory)
        {
            // Creation runs under the lock, so each service gets one instance. An unknown service
            // returns null and is not cached. loggerFactory is used only when a service is first
            // created.
            lock (Commands) {
                BaseCommand command;
                Type type;
                if (!Commands.TryGetValue(service, out command) && Plugins.TryGetValue(service, out type)) {
                    // NonPublic also admits non-public constructors. Each plugin needs a
                    // constructor taking a single ILoggerFactory.
                    command = (BaseCommand) Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null, new object[] {loggerFactory}, null);
                    Commands[service] = command;
                }
                return command;
            }
        }

        public static void DisposeCommands()
        {
            lock (Commands) {
                foreach (var command in Commands.Values) {
                    command.Dispose();
                }
                // Cleared after disposal, so the next request builds a fresh instance.
                Commands.Clear();
            }
        }
    }
}
