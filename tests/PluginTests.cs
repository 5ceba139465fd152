using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using com.mt.Torretia.common.licensing.service;
using Obmevan.CordovaLib;
using Obmevan.CordovaLib.Plugin.NetworkSettingsInfrastructure;
using Obmevan.Logger;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The CSVFile, RunProgram, FileFromDatabase and License jobs, each through its plugin as
    /// CommandFactory makes it for the page.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// A fresh folder for each run keeps files from earlier runs out of the checks.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "PluginTests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs the action with the page's arguments (the callback id "cb" last) and returns its
        /// last result (the one that keeps no callback), waiting for it.
        /// </summary>
        private static PluginResult Result(string service, string action, params string[] args)
        {
            // A new command for each call, so its handler collects only this call's results.
            var command = CommandFactory.CreateByServiceName(service, new FakeLoggerFactory());
            var results = new List<PluginResult>();
            // Results may arrive from another thread; PulseAll wakes the waiting loop.
            EventHandler<PluginResult> collect = (sender, result) => {
                lock (results) {
                    results.Add(result);
                    Monitor.PulseAll(results);
                }
            };
            command.OnCommandResult += collect;
            try {
                // The callback id is set on the command and also sent as the last argument.
                command.CurrentCommandCallbackId = "cb";
                // Arguments go in as one JSON array string, the form the page sends.
                command.GetType().GetMethod(action).Invoke(command, new object[] {new JavaScriptSerializer().Serialize(args.Concat(new[] {"cb"}))});
                lock (results) {
                    // Results that keep their callback are interim and are passed over; a 10 s
                    // wait without one fails instead of hanging.
                    while (!results.Any(result => !result.KeepCallback))
                        Assert.True(Monitor.Wait(results, 10000), service + "." + action + " gave no result");
                }
                return results.Last(result => !result.KeepCallback);
            }
            finally {
                // Unhooked even on failure, so a late result is not added after return.
                command.OnCommandResult -= collect;
            }
        }

        /// <summary>
        /// The text of a result the library's callback wrapper dispatched (as a JSON string).
        /// </summary>
        private static string Text(PluginResult result)
        {
            return new JavaScriptSerializer().Deserialize<string>(result.Message);
        }

        private static string NewFile(string name)
        {
            Directory.CreateDirectory(Folder);
            return Path.Combine(Folder, name);
        }

        [Fact]
        public void CsvRowsAreJoinedBySeparatorAndTextFilesAreWrittenAndReadBack()
        {
            // The subfolder does not exist beforehand; writing the CSV creates it.
            var csv = Path.Combine(Folder, "new folder", "rows.csv");
            var written = Result("CSVFile", "writeCSVFile", csv, "[[\"a\",\"b\",\"c\"],[\"1\",\"2\"]]");
            Assert.Equal(PluginResult.Status.OK, written.Result);
            Assert.Equal("rows.csv", Text(written));
            // Rows of any length are joined by ';'.
            Assert.Equal(new[] {"a;b;c", "1;2"}, File.ReadAllLines(csv));

            var txt = NewFile("note.txt");
            Assert.Equal("File note.txt exported successfully", Text(Result("CSVFile", "writeTXTFile", txt, "line 1\nline 2")));
            var read = Result("CSVFile", "readTXTFile", txt);
            Assert.Equal(PluginResult.Status.OK, read.Result);
            Assert.Equal("line 1\nline 2", Text(read));
        }

        [Fact]
        public void CsvFileErrorsGoToTheErrorCallback()
        {
            Assert.Equal(PluginResult.Status.ERROR, Result("CSVFile", "writeCSVFile", "", "[[\"a\"]]").Result);
            var missing = Result("CSVFile", "readTXTFile", NewFile("missing.txt"));
            Assert.Equal(PluginResult.Status.ERROR, missing.Result);
            Assert.StartsWith("Export failed: ", Text(missing));
        }

        [Fact]
        public void AlnoviaConfigGivesTheCellOfTheLastRowNotAboveTheDnaLength()
        {
            // DNA length 600 and protein 2 pick a cell; -1 lies below every row, and protein 9
            // makes the read fail.
            Assert.Equal("ALNOVIA_M2", Text(Result("CSVFile", "alnoviaReadConfigFile", "600", "2")));
            Assert.Equal("ALNOVIA_L3", Text(Result("CSVFile", "alnoviaReadConfigFile", "5000", "3")));
            var below = Result("CSVFile", "alnoviaReadConfigFile", "-1", "1");
            Assert.Equal(PluginResult.Status.ERROR, below.Result);
            Assert.EndsWith("No program was found for the specified DNA length and protein", Text(below));
            Assert.Contains("Read config file failed", Text(Result("CSVFile", "alnoviaReadConfigFile", "600", "9")));
        }

        [Fact]
        public void RunProgramStartsTheProgramAndSelectFileShowsTheFileOkGoingToTheSecondArgument()
        {
            var started = NewFile("started.txt");
            var script = NewFile("start.sh");
            // The script leaves a marker file; runProgram returns before the program runs, so the
            // test polls for up to 10 s.
            File.WriteAllText(script, "#!/bin/sh\necho started > '" + started + "'\n");
            // Without the execute bit the script cannot be started.
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();

            var ok = Result("RunProgram", "runProgram", script, "cbOk");
            Assert.Equal(PluginResult.Status.OK, ok.Result);
            // Success goes to the callback id given as the second argument.
            Assert.Equal("cbOk", ok.CallbackId);
            for (var i = 0; i < 100 && !File.Exists(started); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(started));

            Assert.Equal("cbOk", Result("RunProgram", "selectFile", script, "cbOk").CallbackId);
        }

        [Fact]
        public void RunProgramAndSelectFileRefuseAnEmptyOrMissingFile()
        {
            foreach (var action in new[] {"runProgram", "selectFile"}) {
                var empty = Result("RunProgram", action, "", "cbOk");
                Assert.Equal(PluginResult.Status.ERROR, empty.Result);
                // This error message is plain text, not JSON-encoded.
                Assert.Equal("File name can not be empty", empty.Message);
                var missing = Result("RunProgram", action, NewFile("nothere"), "cbOk");
                Assert.Equal(PluginResult.Status.ERROR, missing.Result);
                // Failures use the command's own callback id, not the second argument.
                Assert.Equal("cb", missing.CallbackId);
            }
        }

        [Fact]
        public void IncrementedFolderIsTheFirstFreeNumberedName()
        {
            // Slashes are normalised because the results come back with '/'.
            var folder = NewFile("Run").Replace('\\', '/');
            Assert.Equal(folder + "/", Result("RunProgram", "getIncrementedFolder", folder).Message);
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(folder + " (1)");
            Assert.Equal(folder + " (2)/", Result("RunProgram", "getIncrementedFolder", folder).Message);
            // A name that already ends in " (1)" is numbered from its base name.
            Assert.Equal(folder + " (2)/", Result("RunProgram", "getIncrementedFolder", folder + " (1)").Message);
        }

        [Fact]
        public void WriteLogExportsTheSelectedSystemLogRowsAsXmlAndAsLines()
        {
            var db = "PluginTests" + Guid.NewGuid().ToString("N");
            // With MONO_IOMAP the engine opens the data folder with its backslash mapped.
            Directory.CreateDirectory(PathHelper.ObmevanDataPath.Replace('\\', '/'));
            // The log database is the name argument plus ".db" in the data folder.
            using (var con = new SQLiteConnection("Data Source=" + Path.Combine(PathHelper.ObmevanDataPath, db + ".db"))) {
                con.Open();
                var cmd = con.CreateCommand();
                cmd.CommandText = "CREATE TABLE SystemLog (source TEXT, level TEXT, user TEXT, datetime TEXT, message TEXT, instrumentSN TEXT)";
                cmd.ExecuteNonQuery();
                // Parameters keep "<" and ">" in the message exactly as given.
                cmd.CommandText = "INSERT INTO SystemLog VALUES (@source, @level, 'anna', '2026-12-01 10:00', @message, 'P61L-1')";
                foreach (var row in new[] {new[] {"Pump", "Info", "Flow <1.0>"}, new[] {"Detector", "Error", "Lamp off"}}) {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@source", row[0]);
                    cmd.Parameters.AddWithValue("@level", row[1]);
                    cmd.Parameters.AddWithValue("@message", row[2]);
                    cmd.ExecuteNonQuery();
                }
            }

            var xml = NewFile("log.xml");
            Assert.Equal(PluginResult.Status.OK, Result("FileFromDatabase", "writeLog", xml, db, "WHERE level = 'Info'").Result);
            var item = XDocument.Load(xml).Root.Elements("item").Single();
            // The XML export escapes the markup characters and reads them back unchanged.
            Assert.Equal("Flow <1.0>", (string) item.Element("message"));

            var txt = NewFile("log.txt");
            Assert.Equal(PluginResult.Status.OK, Result("FileFromDatabase", "writeLog", txt, db, "ORDER BY source").Result);
            // Each row becomes one line of "column":"value" pairs joined by ':', in the order the
            // clause gives.
            Assert.Equal(new[] {
                "\"source\":\"Detector\":\"level\":\"Error\":\"user\":\"anna\":\"datetime\":\"2026-12-01 10:00\":\"message\":\"Lamp off\":\"instrumentSN\":\"P61L-1\"",
                "\"source\":\"Pump\":\"level\":\"Info\":\"user\":\"anna\":\"datetime\":\"2026-12-01 10:00\":\"message\":\"Flow <1.0>\":\"instrumentSN\":\"P61L-1\""
            }, File.ReadAllLines(txt));
            // A later export to the same file replaces what it held.
            Assert.Equal(PluginResult.Status.OK, Result("FileFromDatabase", "writeLog", txt, db, "WHERE level = 'Error'").Result);
            Assert.Single(File.ReadAllLines(txt));

            // A clause naming an unknown column and a missing database both end in the error
            // callback.
            Assert.Equal(PluginResult.Status.ERROR, Result("FileFromDatabase", "writeLog", NewFile("bad.txt"), db, "WHERE nosuchcolumn = 1").Result);
            Assert.Equal(PluginResult.Status.ERROR, Result("FileFromDatabase", "writeLog", NewFile("none.xml"), db + "missing", "").Result);
        }

        [Fact]
        public void LicenceGivesThisMachinesDidAndRefusesAMadeUpKeyAndTheTrial()
        {
            var did = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Result("License", "createDID").Message);
            var best = new NetworkAdapterService().GetBestModel();
            // The DID's last two groups carry a random part.
            var expected = best.GetMacEx() == "" ? "[DEVICE CODE WAS NOT GENERATED]" : new LicenseService(best.GetMacEx()).generateDID().Substring(0, 14);
            // Only the first 14 characters are compared.
            Assert.StartsWith(expected, (string) did["deviceID"]);
            Assert.Equal(best.GetMacEx() == "" ? "[NOT FOUND]" : best.Descr, did["deviceDescr"]);

            var lid = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Result("License", "checkLID", "ABCDE-FGHIJ-KLMNO-PQRST").Message);
            Assert.Equal(false, lid["valid"]);

            var trial = Result("License", "checkTrial", "key phrase");
            Assert.Equal(PluginResult.Status.OK, trial.Result);
            // A made-up key phrase gives trial result "0".
            Assert.Equal("0", trial.Message);
        }
    }
}
