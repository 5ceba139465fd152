/*
 * Appends timestamped messages to one driver log file, filtered by configuration switches. A fixed
 * text prefix at the start of a message decides whether it is written, overriding the section
 * argument; without a prefix the section does. Writes are serialized by a lock, and once the file
 * grows past the size limit it is renamed with a timestamp so the next write starts a new one.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Obmevan.CordovaLib;

namespace Obmevan.Logger
{
    public static class FileLogger
    {
        public enum LogSection
        {
            Misc,
            Communication,
            Database,
            AdapterService,
            CommunicationErrors,
            ResultHandler
        }

        private static readonly object _syncObject = new object();
        /// <summary>
        /// Resolves to Driver.log inside this run's MC log folder, that is Logs\MC &lt;start
        /// time&gt;\Driver.log under the root.
        /// </summary>
        private static string _logPathEx = Path.Combine(PathHelper.ObmevanMCLog, @"Driver");
        private static string _logExt = ".log";
        private static string _logPath = _logPathEx + _logExt;
        private static long _fileLogSize = 100000000;   //  100Mb
        /// <summary>
        /// All switches are read once when the class initializes; later configuration changes are
        /// not picked up.
        /// </summary>
        private static bool fileLogging = ConfigStorage.GetValueT<bool>("Driver.Log");
        private static bool sectionMisc = ConfigStorage.GetValueT<bool>("Driver.Misc");
        private static bool sectionAdapterService = ConfigStorage.GetValueT<bool>("Driver.AdapterService");
        private static bool sectionCommErrors = ConfigStorage.GetValueT<bool>("Driver.CommErrors");

        // multi section support, message will put in the start with "Storage:" 
        private static bool sectionStorage = ConfigStorage.GetValueT<bool>("Driver.Database");
        private static readonly string strStorage= "Storage:";
        private static bool sectionMonitorMode = ConfigStorage.GetValueT<bool>("Driver.MonitorMode");
        private static readonly string strMonitorMode = "Monitor Mode:";
        private static bool sectionControlService = ConfigStorage.GetValueT<bool>("Driver.ControlService");
        private static readonly string strControlService = "control service:";
        private static bool sectionMainView = ConfigStorage.GetValueT<bool>("Driver.WatchDog");
        private static readonly string strMainView = "Main View:";

        static FileLogger()
        {
            if (fileLogging)
            {
                // CreateDirectory also creates missing parent folders; with logging off no folder
                // is made and Log returns before touching the file.
                Directory.CreateDirectory(PathHelper.ObmevanMCLog);
            }
        }
        
        public static void Log(string logMessage, LogSection section)
        {
            if (!fileLogging)
            {
                return;
            }
            bool bUseSection = false;
            // Loggers write "name: text", so a logger named Storage produces "Storage: ..." and is
            // governed by Driver.Database whatever section was passed. Prefix checks are
            // case-sensitive and tried in this order.
            if (logMessage.StartsWith(strStorage))
            {
                if (sectionStorage)
                {
                    bUseSection = true;
                }
                else
                {
                    return;
                }
            }
            else if (logMessage.StartsWith(strMonitorMode))
            {
                if (sectionMonitorMode)
                {
                    bUseSection = true;
                }
                else
                {
                    return;
                }
            }
            else if (logMessage.StartsWith(strControlService))
            {
                if (sectionControlService)
                {
                    bUseSection = true;
                }
                else
                {
                    return;
                }
            }
            else if (logMessage.StartsWith(strMainView))
            {
                if (sectionMainView)
                {
                    bUseSection = true;
                }
                else
                {
                    return;
                }
            }
            else
            {
                // use the given seection
                if (sectionAdapterService && section == LogSection.AdapterService)
                {
                    bUseSection = true;
                }
                else if (sectionCommErrors && section == LogSection.CommunicationErrors)
                {
                    bUseSection = true;
                }
                else if (sectionMisc && section == LogSection.Misc)
                {
                    bUseSection = true;
                }
            }

            // Without a prefix, only the AdapterService, CommunicationErrors and Misc sections can
            // be written; Communication, Database and ResultHandler are dropped.
            if (bUseSection)
            {
                lock (_syncObject)
                {
                    using (StreamWriter sw = File.AppendText(_logPath))
                    {
                        // Carriage returns are stripped; line feeds remain.
                        logMessage = logMessage.Replace("\r", "");
                        // Each entry starts with day, abbreviated month and time to milliseconds,
                        // then " > " and the message.
                        sw.WriteLine("{0:dd.MMM HH:mm:ss:fff} > {1}", DateTime.Now, logMessage);
                    }

                    var fi = new FileInfo(_logPath);

                    var size = fi.Length;
                    // Checked while still holding the lock, so no other write lands between the
                    // size check and the rename; _fileLogSize is in bytes.
                    if (size > _fileLogSize)
                    {
                        File.Move(_logPath, _logPathEx + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + _logExt);
                    }
                }
            }
        }       
    }
}
