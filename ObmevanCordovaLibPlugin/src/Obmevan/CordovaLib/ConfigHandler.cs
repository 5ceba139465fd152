using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Obmevan.CordovaLib
{
    /// <summary>
    /// The page package's config (assets/config.xml beside the program): each
    /// &lt;feature name="..."/&gt; names a plugin the page may call.
    /// </summary>
    public class ConfigHandler
    {
        public ConfigHandler()
        {
            // Empty until LoadAppPackageConfig runs, so every plugin is refused before the config
            // is loaded.
            AllowedPlugins = new List<string>();
        }

        public List<string> AllowedPlugins { get; private set; }

        public static string ConfigFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "assets", "config.xml"); }
        }

        public void LoadAppPackageConfig()
        {
            var document = XDocument.Load(ConfigFile);
            // Matches on local name, so the rule works with or without an XML namespace. Features
            // with a missing or empty name are dropped, and each load replaces the whole list.
            AllowedPlugins = document.Descendants().Where(e => e.Name.LocalName == "feature")
                .Select(e => (string) e.Attribute("name")).Where(name => !string.IsNullOrEmpty(name)).ToList();
        }

        public bool IsPluginAllowed(string service)
        {
            // Exact, case-sensitive match. Null or empty never matches.
            return AllowedPlugins.Contains(service);
        }
    }
}
