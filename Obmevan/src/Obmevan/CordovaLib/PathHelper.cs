/*
 * Builds the data and log folder paths under one fixed root. ObmevanDataPath creates the root and
 * its Logs folder on first use, and the MC and DV log paths share one timestamp, so they stay
 * paired for the whole process.
 */
using System;
using System.IO;
using System.Threading;

namespace Obmevan.CordovaLib
{
    public static class PathHelper
    {
        private static readonly string ObmevanPath = "C:\\Mobile Control";       
        /// <summary>
        /// Evaluated once at type initialization and reused by every later read of ObmevanMCLog and
        /// ObmevanDVLog.
        /// </summary>
        private static readonly string StartTime = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
        
        public static string ObmevanDataPath
        {
            get
            {
                if (!Directory.Exists(ObmevanPath))
                {
                    // Only the call that sets _directoryInfo first creates the folders; the second
                    // Exists check skips creation if the root appeared meanwhile.
                    if (Interlocked.CompareExchange(ref _directoryInfo, new DirectoryInfo(ObmevanPath), null) == null)
                    {
                        if (!Directory.Exists(ObmevanPath))
                        {
                            _directoryInfo.Create();
                            Directory.CreateDirectory(ObmevanLogs);
                        }
                    }
                }
                else
                {
                    // The root exists already, so this only fills the field if it is still null,
                    // giving FullName below an object.
                    Interlocked.CompareExchange(ref _directoryInfo, new DirectoryInfo(ObmevanPath), null);
                }

                return _directoryInfo.FullName;
            }
        }

        public static string ObmevanMCLog { get { return Path.Combine(ObmevanPath, @"Logs", @"MC " + StartTime); }}
        public static string ObmevanLogs { get { return Path.Combine(ObmevanPath, @"Logs"); } }        
        public static string ObmevanDVLog { get { return Path.Combine(ObmevanPath, @"Logs", @"DV " + StartTime); } }

        
        private static DirectoryInfo _directoryInfo;
    }
}
