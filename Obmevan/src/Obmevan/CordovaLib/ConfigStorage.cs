/*
 * Reads Settings.ini from the program's base directory once, on the first lookup, into a
 * case-insensitive key/value table, and converts a requested value to the caller's type using the
 * invariant culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace Obmevan.CordovaLib
{
    /// <summary>
    /// The program's settings: "Key=Value" lines of Settings.ini beside the program ('#' starts a
    /// comment). A key that is not there reads as the type's default.
    /// </summary>
    public static class ConfigStorage
    {
        /// <summary>
        /// Lazy defers the file read until the first GetValueT call and, in its default thread-safe
        /// mode, runs Load only once; edits made to the file after that are not seen.
        /// </summary>
        private static readonly Lazy<Dictionary<string, string>> _values = new Lazy<Dictionary<string, string>>(Load);

        public static string SettingsFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini"); }
        }

        private static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(SettingsFile))
                return values;
            foreach (var line in File.ReadAllLines(SettingsFile))
            {
                var text = line.Trim();
                var eq = text.IndexOf('=');
                // eq < 1 skips lines with no '=' and lines that start with '=' (an empty key). The
                // value is everything after the first '=', so "a=b=c" gives key a the value "b=c",
                // and a repeated key keeps its last value.
                if (text.StartsWith("#") || eq < 1)
                    continue;
                values[text.Substring(0, eq).Trim()] = text.Substring(eq + 1).Trim();
            }
            return values;
        }

        public static T GetValueT<T>(string key)
        {
            string value;
            if (!_values.Value.TryGetValue(key, out value))
                return default(T);
            // A value that the type's converter cannot parse throws here instead of returning the
            // default.
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, value);
        }
    }
}
