/*
 * Handles script commands that touch the local system: starting a program or opening a folder,
 * showing a file selected in Explorer, reporting start-up options and finding a free folder name.
 * Each command reads a JSON argument array and answers through DispatchCommandResult. runProgram
 * and selectFile send errors to args[2] but their OK result to args[1], so callers must pass a
 * usable id in both places. requestStartOptions reads the temp file named by _tempFileName and
 * then deletes it, so its value is delivered once.
 */
using Obmevan.Logger;
using org.json;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Obmevan.CordovaLib.Commands;

namespace Obmevan.CordovaLib.Plugin
{

    class RunProgramPlugin : BaseCommand
    {
        /// <summary>
        /// Public and static; its first line names a file to open at start-up and is consumed by
        /// requestStartOptions.
        /// </summary>
        public static string _tempFileName = Path.Combine(Path.GetTempPath(), "OpenFileDV.tmp");

        /// <summary>
        /// Shell calls used by selectFile: ILCreateFromPathW turns a path into an item ID list, and
        /// SHOpenFolderAndSelectItems with a zero count opens the item's folder and selects it.
        /// ILFree then releases the list.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr ILCreateFromPathW(string pszPath);
        [DllImport("shell32.dll")]
        private static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, int cild, IntPtr apidl, int dwFlags);
        [DllImport("shell32.dll")]
        private static extern void ILFree(IntPtr pidl);

        private readonly ILogger _logger;

        public RunProgramPlugin(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
            _logger = loggerFactory.GetSystemLog();
        }

        public RunProgramPlugin()
        {
        }

        // determine the path to "Program Files (x86)"
        // on both 32-bit and 64-bit windows systems

        static string ProgramFilesx86()
        {
            // A 64-bit process (8-byte pointers), or a 32-bit process under WOW64 where
            // PROCESSOR_ARCHITEW6432 is set, means 64-bit Windows, so the x86 folder comes from
            // ProgramFiles(x86). Otherwise ProgramFiles already is the 32-bit folder.
            if (8 == IntPtr.Size
                || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// args are [file name, success callback id, error callback id]; the OK result goes to
        /// args[1] only after the start or folder open returns.
        /// </summary>
        public void runProgram(string json)
        {
            var args = JsonToArray(json);
            var fileName = args[0];
            var rd = args[1];
            var callbackId = args[2];

            if (string.IsNullOrWhiteSpace(args[0]))
            {
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR, "File name can not be empty"),
                    callbackId);
                return;
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {
                DispatchCommandResult(new PluginResult(
                        PluginResult.Status.ERROR, "File name can not be empty"),
                        callbackId);
                return;
            }
            // By default the name is resolved against the current directory; names containing one
            // of the two known executable names are resolved under their own folder in the x86
            // program files directory instead.
            string path = Path.Combine(Directory.GetCurrentDirectory(), fileName);
            if (fileName.Contains(@"Mobile Control.exe"))
            {
                path = Path.Combine(ProgramFilesx86(), @"Mobile Control", fileName);
            }
            else if (fileName.Contains(@"Data Viewer.exe"))
            {
                path = Path.Combine(ProgramFilesx86(), @"Data Viewer", fileName);
            }
            // An existing file is started with its own folder as working directory; if the start
            // throws, only the error is sent and no OK follows.
            if (File.Exists(path))
            {
                try
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = path,
                        WorkingDirectory = Path.GetDirectoryName(path)
                    });
                }
                catch (Exception ex)
                {
                    DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR, ex.Message),
                    callbackId);
                    return;
                }
            }
            else if (Directory.Exists(path))
            {
                //If path is directory without filename like "c:\"
                Process.Start(path);
            }
            else
            {
                var reason = "Path '" + fileName + "' not found.";
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR, reason),
                    callbackId);
                return;
            }
            DispatchCommandResult(new PluginResult(
                PluginResult.Status.OK),
                rd);
        }

        /// <summary>
        /// Same argument layout as runProgram; the path is used as given, not combined with the
        /// current directory.
        /// </summary>
        public void selectFile(string json)
        {
            var args = JsonToArray(json);
            var fileName = args[0];
            var rd = args[1];
            var callbackId = args[2];

            if (string.IsNullOrWhiteSpace(args[0]))
            {
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR, "File name can not be empty"),
                    callbackId);
                return;
            }

            if (string.IsNullOrWhiteSpace(fileName))
            {
                DispatchCommandResult(new PluginResult(
                        PluginResult.Status.ERROR, "File name can not be empty"),
                        callbackId);
                return;
            }

            if (File.Exists(fileName))
            {
                try
                {
                    IntPtr pidl = ILCreateFromPathW(fileName);
                    SHOpenFolderAndSelectItems(pidl, 0, IntPtr.Zero, 0);
                    ILFree(pidl);
                } catch (Exception ex)
                {
                    DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR, ex.Message),
                    callbackId);
                    return;
                }
            }
            else
            {
                var reason = "File '" + fileName + "' not found.";
                DispatchCommandResult(new PluginResult(
                    PluginResult.Status.ERROR, reason),
                    callbackId);
                return;
            }
            DispatchCommandResult(new PluginResult(
                PluginResult.Status.OK),
                rd);
        }

        /// <summary>
        /// Replies with JSON holding the debug flag, vendor, the entry assembly's version parts,
        /// the log directory, the logCommunication setting and fileToOpen.
        /// </summary>
        public void requestStartOptions(string json)
        {
            var args = JsonToArray(json);
            var callbackId = GetCallbackId(args);
            var debug = false;
            var fileToOpen = "";
            string vendor = "vendor_kn";
            var version = Assembly.GetEntryAssembly().GetName().Version;
            
            vendor = "vendor_db";            

            try
            {
                JSONObject result = new JSONObject();
                result.put("_debug", debug);
                result.put("_vendor", vendor);
                result.put("_majorVersion", version.Major);
                result.put("_minorVersion", version.Minor);
                result.put("_buildNumber", version.Build);
                result.put("_revision", version.Revision);
                result.put("_logDirectory", PathHelper.ObmevanLogs);
                result.put("logCommunication", ConfigStorage.GetValueT<bool>("UI.Console.Communication"));

                // The temp file is deleted after reading whether or not its line was used. For an
                // empty file ReadLine returns null and File.Exists(null) is false, so fileToOpen
                // stays empty.
                if (File.Exists(_tempFileName))
                {
                    using (var reader = new StreamReader(_tempFileName))
                    {
                        var line = reader.ReadLine();
                        if (line != "" && File.Exists(line))
                            fileToOpen = line;
                    }
                    File.Delete(_tempFileName);
                }
                result.put("fileToOpen", fileToOpen);

                DispatchCommandResult(new PluginResult(PluginResult.Status.OK, result.toString()), callbackId);
            }
            catch (Exception e)
            {
                DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR, e.Message), callbackId);
            }
        }

        /// <summary>
        /// If no such folder exists, args[0] is returned unchanged with a trailing slash. Otherwise
        /// the last /-separated segment changes until the path is free: if data/Run exists it
        /// becomes data/Run (1), and if that exists too, data/Run (2).
        /// </summary>
        public void getIncrementedFolder(string json)
        {
            var args = JsonToArray(json);
            var callbackId = GetCallbackId(args);
            var folderPath = args[0];

            var exists = Directory.Exists(folderPath);
            var seniorityFix = 0;
            while (exists)
            {
                var temp = folderPath.Split('/');
                var folderName = temp[temp.Length - 1];
                // Names over 90 characters are cut to 90 plus ..., which no longer ends in (n), so
                // a counter suffix is appended.
                if (folderName.Length > 90)
                    folderName = folderName.Substring(0, 90) + "...";

                // Matches a name ending in a number in parentheses; group 1 holds the digits.
                Regex pattern = new Regex(@".*?\((\d+)\)$");
                MatchCollection matches = pattern.Matches(folderName);
                // The counter only feeds an appended suffix; once a name ends in (n), later rounds
                // increment that number instead.
                var toAppend = " (" + (++seniorityFix) + ")";
                if (matches.Count == 0)
                {
                   folderName += toAppend;
                }
                else
                {
                    var digitInParenthesisAsString = matches[0].Groups[1];
                    var digitInParenthesisAsInt = int.Parse(digitInParenthesisAsString.ToString());
                    var replaceWhat = "(" + digitInParenthesisAsInt + ")";
                    var replaceTo = "(" + (++digitInParenthesisAsInt) + ")";

                    var sb = new StringBuilder(folderName);
                    // Replacement is limited to the span starting at the opening parenthesis
                    // before the matched digits, so an identical (n) earlier in the name is left
                    // alone; e.g. Run (3) (3) becomes Run (3) (4).
                    sb.Replace(replaceWhat, replaceTo, matches[0].Groups[1].Index-1, replaceWhat.Length);
                    
                    folderName = sb.ToString();
                }
                // The path is rebuilt with / separators; a path written with backslashes is a
                // single segment, so the whole path is treated as the name.
                folderPath = "";
                for (var i = 0; i < temp.Length - 1; i++)
                {
                    folderPath += temp[i] + "/";
                }

                folderPath += folderName;
                exists = Directory.Exists(folderPath);
            }
            // The returned path always ends in a slash.
            folderPath += "/";
            DispatchCommandResult(new PluginResult(PluginResult.Status.OK, folderPath),
                callbackId);
        }
    }
}
