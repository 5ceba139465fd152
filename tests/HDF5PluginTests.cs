using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using CefSharp.WinForms;
using com.mt.Torretia.common.data.acquisition.service;
using com.mt.Torretia.common.model;
using com.mt.Torretia.common.model.program;
using com.mt.Torretia.common.nio.socket.model;
using Obmevan.CordovaLib;
using Obmevan.Logger;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Run files as com.mt.Torretia.common's DataAcquisitionService writes them: two UVD21L detectors (D1, D2) and a
    /// valve (V1), 120 s at 10 rows a second, rows [elapsed ms, 5, 0, signal]. D1 holds Gaussian
    /// peaks at 0.25, 0.6, 1.0 and 1.4 min (heights 800, 1000, 2000, 600) and a negative one at
    /// 1.75 min (-500); D2 one peak at 0.5 min (3000); V1 goes to positions 1, 2, 3, 4 every 30 s.
    /// </summary>
    public static class RunFiles
    {
        public static readonly double[][] D1Peaks = { new[] { 0.25, 800, 0.02 }, new[] { 0.6, 1000, 0.03 }, new[] { 1.0, 2000, 0.03 }, new[] { 1.4, 600, 0.03 }, new[] { 1.75, -500, 0.03 } };
        public static readonly double[][] D2Peaks = { new[] { 0.5, 3000, 0.05 } };

        private sealed class Log : TorretiaLogger
        {
            public int Added;
            public void debug(string message) { if (message.StartsWith("DA: added device")) Interlocked.Increment(ref Added); }
            public void dispose() { }
        }

        private static long Signal(double[][] peaks, double minutes)
        {
            return (long)Math.Round(peaks.Sum(p => p[1] * Math.Exp(-(minutes - p[0]) * (minutes - p[0]) / (2 * p[2] * p[2]))));
        }

        /// <summary>Writes name + ".h5".</summary>
        public static void Write(string name, string username, string sampleId)
        {
            var log = new Log();
            var request = new TorretiaDataAcquisitionRequest();
            request.setFilename(name);
            request.setDuration(120);
            request.setUsername(username);
            request.setSampleId(sampleId);
            request.setProgramDefinition(new ProgramDefinitionModel(3, "ALNOVIA", 120));
            request.setProgramIntegrations("{}");
            var lines = new[] {
                new ProgramModel(3, 0, "detection", "UVD21L", "D1", "WL:260", "0", "detection", "UV"),
                new ProgramModel(3, 0, "fractionCollection", "VALVE 6", "V1", "P:1", "0", "fractionCollection", "Valve") };
            var service = new DataAcquisitionService(request, lines, new ProgramIntegrationParametersModel[0], log);
            service.registerInstrument("UVD21L", "D1", "d1", 10f, "{\"wl\":260}");
            service.registerInstrument("UVD21L", "D2", "d2", 10f, "{\"wl\":280}");
            service.registerInstrument("VALVE 6", "V1", "v1", 10f, "{}");
            service.start();
            service.resumeDataAcquisition();
            for (int wait = 0; wait < 100 && log.Added < 3; wait++) Thread.Sleep(50);
            BaseInstrumentFrames(service, "d1", "UVD21L", i => "5,0," + Signal(D1Peaks, i / 600.0));
            BaseInstrumentFrames(service, "d2", "UVD21L", i => "5,0," + Signal(D2Peaks, i / 600.0));
            BaseInstrumentFrames(service, "v1", "VALVE 6", i => (1 + i / 300).ToString());
            Thread.Sleep(500);
            request.setStatus("finished");
            service.interrupt(request);
            service.join();
        }

        // Data frames as the emulators send them (55 AA framed), cut up by the instrument's parser.
        private static void BaseInstrumentFrames(DataAcquisitionService service, string uuid, string model, Func<int, string> values)
        {
            var parser = InstrumentFactory.createInstrument(model, null);
            for (int i = 0; i < 1200; i++)
            {
                byte[] text = Encoding.ASCII.GetBytes("DT:" + (1000 + i * 100) + "," + values(i));
                var buffer = java.nio.ByteBuffer.allocate(256);
                buffer.put(new byte[] { 0x55, 0xAA, 0, (byte)text.Length }.Concat(text).ToArray());
                var response = (TorretiaResponse)parser.parseResponse(buffer).get(0);
                response.setUuid(uuid);
                service.pushDataAcquisitionResponse(response);
            }
        }
    }

    public class HDF5RunFolder : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "hdf5-" + Guid.NewGuid().ToString("N"));
        public string Run => Path.Combine(Folder, "anna-run");

        public HDF5RunFolder()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "sub"));
            RunFiles.Write(Run, "anna", "S-1");
            RunFiles.Write(Path.Combine(Folder, "ben-run"), "ben", "S-2");
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// HDF5 actions through the page bridge (WindowsNotify -> NativeExecution -> HDF5Plugin) on run
    /// files written by the acquisition service.
    /// </summary>
    public class HDF5PluginTests : IClassFixture<HDF5RunFolder>
    {
        private readonly HDF5RunFolder _runs;
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };

        public HDF5PluginTests(HDF5RunFolder runs)
        {
            _runs = runs;
        }

        private PluginResult Call(string action, params object[] args)
        {
            var loggerFactory = new FakeLoggerFactory();
            var configHandler = new ConfigHandler();
            configHandler.LoadAppPackageConfig();
            var browser = (ChromiumWebBrowser)FormatterServices.GetUninitializedObject(typeof(ChromiumWebBrowser));
            var windowsNotify = new ScriptNotifyObject(new NativeExecution(browser, loggerFactory), configHandler, loggerFactory);
            var plugin = CommandFactory.CreateByServiceName("HDF5", loggerFactory);
            string callbackId = "HDF5" + Guid.NewGuid().ToString("N");
            PluginResult result = null;
            var done = new ManualResetEventSlim();
            EventHandler<PluginResult> handler = (s, r) => { if (r.CallbackId == callbackId) { result = r; done.Set(); } };
            plugin.OnCommandResult += handler;
            try
            {
                windowsNotify.Exec("HDF5", action, callbackId, _json.Serialize(args));
                done.Wait(TimeSpan.FromSeconds(20));
            }
            finally
            {
                plugin.OnCommandResult -= handler;
            }
            Assert.NotNull(result);
            return result;
        }

        private T Ok<T>(PluginResult result)
        {
            Assert.True(result.Result == PluginResult.Status.OK, result.Message);
            return _json.Deserialize<T>(result.Message);
        }

        private void Error(string message, PluginResult result)
        {
            Assert.Equal(PluginResult.Status.ERROR, result.Result);
            Assert.Equal(message, result.Message);
        }

        [Fact]
        public void DirectoryContentListsRunsFilteredByUserAndItsFolders()
        {
            var all = Ok<Dictionary<string, object>>(Call("getDirectoryContent", _runs.Folder, "*.h5", "", "", "", ""));
            Assert.Equal(2, ((ArrayList)all["files"]).Count);
            Assert.Equal(Path.Combine(_runs.Folder, "sub"), ((ArrayList)all["directories"])[0]);
            var anna = Ok<Dictionary<string, object>>(Call("getDirectoryContent", _runs.Folder, "*.h5", "anna", "", "", ""));
            Assert.Equal(new object[] { _runs.Run + ".h5" }, ((ArrayList)anna["files"]).ToArray());
            Error("Cannot read directory: 4", Call("getDirectoryContent", Path.Combine(_runs.Folder, "none"), "", "", "", "", ""));
        }

        [Fact]
        public void ProjectDirectoryContentFallsBackToTheNearestExistingFolder()
        {
            var content = Ok<Dictionary<string, object>>(Call("getProjectDirectoryContent", Path.Combine(_runs.Folder, "none", "deeper"), "", "", "S-2", "", ""));
            Assert.Equal(_runs.Folder, content["currentPath"]);
            Assert.Equal(new object[] { Path.Combine(_runs.Folder, "ben-run.h5") }, ((ArrayList)content["files"]).ToArray());
        }

        [Fact]
        public void FileInfoGivesTheRunsAttributesAndInstruments()
        {
            var info = Ok<Dictionary<string, object>>(Call("getFileInfo", _runs.Run));
            Assert.Equal("anna", info["username"]);
            Assert.Equal("finished", info["status"]);
            Assert.Equal(new object[] { "/UVD21L/D1", "/UVD21L/D2", "/VALVE 6/V1" }, ((ArrayList)info["instruments"]).ToArray());
            Assert.Equal(2, ((ArrayList)info["program-lines"]).Count);
            Error("HDF5 file not found", Call("getFileInfo", _runs.Run + "-missing"));
            Error("Expected name of HDF5 file", Call("getFileInfo", ""));
        }

        [Fact]
        public void ChromatogramDataGivesTheChosenTracesReducedAndValveChanges()
        {
            var data = Ok<Dictionary<string, object>>(Call("getChromatogramData", _runs.Run, "0", "120", "100", ""));
            Assert.Equal(new[] { "D1", "D2", "V1" }, data.Keys.OrderBy(k => k));
            var d2 = ((ArrayList)data["D2"]).Cast<ArrayList>().ToList();
            Assert.InRange(d2.Count, 90, 101);
            var times = d2.Select(row => Convert.ToInt64(row[0])).ToList();
            Assert.True(times.Zip(times.Skip(1), (a, b) => a < b).All(x => x), string.Join(",", times));
            Assert.Equal(119900, times.Last());
            Assert.Equal(3000, d2.Max(row => Convert.ToInt64(row[3])));
            var valve = ((ArrayList)data["V1"]).Cast<ArrayList>().Select(row => Convert.ToInt64(row[1])).ToArray();
            Assert.Equal(new long[] { 1, 2, 3, 4 }, valve);
            Assert.Equal(new[] { "D2" }, Ok<Dictionary<string, object>>(Call("getChromatogramData", _runs.Run, "0", "120", "100", "D2")).Keys);
            Error("Expected startTime", Call("getChromatogramData", _runs.Run, "start", "120", "100"));
            Assert.Equal(PluginResult.Status.ERROR, Call("getChromatogramData", _runs.Run + "-missing", "0", "120", "100").Result);
        }

        private List<double[]> Peaks(PluginResult result, string sn)
        {
            var traces = _json.Deserialize<List<Dictionary<string, object>>>(Ok<string>(result));
            var data = (ArrayList)traces.Single(t => (string)t["sn"] == sn)["data"];
            var peaks = (ArrayList)((Dictionary<string, object>)data[0])["peaks"];
            return peaks.Cast<Dictionary<string, object>>().Select(p => new[] { Convert.ToDouble(p["RTime"]), Convert.ToDouble(p["Area"]) }).ToList();
        }

        private static object Integration(string sn, bool negativePeakOff)
        {
            return new[] { new { instrumentSN = sn, traces = new[] { new { integrationConfiguration = new { threshold = 500, width = 0.01, area = 60, startTime = 0, endTime = 0, negativePeakOff } } } } };
        }

        [Fact]
        public void AnalyzeDataFindsThePeaksOfEachSerialNumberWithItsSettings()
        {
            var traces = new[] { new { sn = "D1", traces = new[] { 3 } }, new { sn = "D2", traces = new[] { 3 } } };
            var result = Call("analyzeData", _runs.Run, "", "", "", traces, ((object[])Integration("D1", false)).Concat((object[])Integration("D2", true)).ToArray());
            var d1 = Peaks(result, "D1");
            Assert.Equal(new[] { 0.25, 0.6, 1.0, 1.4, 1.75 }, d1.Select(p => Math.Round(p[0], 2)));
            Assert.InRange(d1[2][1], 2000 * 0.03 * Math.Sqrt(2 * Math.PI) * 0.97, 2000 * 0.03 * Math.Sqrt(2 * Math.PI) * 1.03);
            Assert.Equal(new[] { 0.5 }, Peaks(result, "D2").Select(p => Math.Round(p[0], 2)));
            Error("Expected name of HDF5 file", Call("analyzeData", "", "", "", "", traces, Integration("D1", false)));
        }

        [Fact]
        public void AnalyzeDataOldTakesLooseSettingsWithAWindowAndNegativePeaksOff()
        {
            var traces = new[] { new { sn = "D1", traces = new[] { 3 } } };
            var all = Peaks(Call("analyzeDataOld", _runs.Run, "60", "0.01", "500", traces, "", "", "false", "D1"), "D1");
            Assert.Equal(5, all.Count);
            var window = Peaks(Call("analyzeDataOld", _runs.Run, "60", "0.01", "500", traces, "0.5", "1.2", "true", "D1"), "D1");
            Assert.Equal(new[] { 0.6, 1.0 }, window.Select(p => Math.Round(p[0], 2)));
            Error("Expected MinArea", Call("analyzeDataOld", _runs.Run, "much", "0.01", "500", traces, "", "", "false", "D1"));
        }

        [Fact]
        public void AlnoviaAnalysisSharesEachFractionOutAndUpdatesOnOtherTraces()
        {
            var program = new object[] {
                new { runTime = 0, instrumentType = "eluentDelivery", instrumentSN = "P1", gradient = 0 },
                new { runTime = 24000, instrumentType = "eluentDelivery", instrumentSN = "P1", gradient = 50 },
                new { runTime = 0, instrumentType = "detection", instrumentSN = "D1" },
                new { runTime = 0, instrumentType = "fractionCollection", instrumentSN = "V1", currentPosition = 1 },
                new { runTime = 30000, instrumentType = "fractionCollection", instrumentSN = "V1", currentPosition = 2 },
                new { runTime = 48000, instrumentType = "fractionCollection", instrumentSN = "V1", currentPosition = 3 },
                new { runTime = 72000, instrumentType = "fractionCollection", instrumentSN = "V1", currentPosition = 4 },
                new { runTime = 96000, instrumentType = "fractionCollection", instrumentSN = "V1", currentPosition = 5 } };
            var traces = new[] { new { sn = "D1", traces = new[] { 3 } }, new { sn = "D2", traces = new[] { 3 } } };
            Error("Check the DNA length", Call("analyzeDataALNOVIA", _runs.Run, traces, program, "long", "2"));

            var run = _json.Deserialize<Dictionary<string, object>>(Ok<string>(Call("analyzeDataALNOVIA", _runs.Run, traces, program, "48", "0")));
            var fractions = ((ArrayList)run["fractions"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(new object[] { 1, 2, 3, 4, 5 }, fractions.Select(f => f["position"]));
            Assert.Equal(new object[] { "grey", "blue", "orange", "black", "grey" }, fractions.Select(f => f["color"]));
            Assert.InRange(Convert.ToDouble(fractions[2]["conjugate2"]), 95, 100);

            var update = _json.Deserialize<Dictionary<string, object>>(Ok<string>(Call("updateFractionsALNOVIA", (object)new[] { new { sn = "D2", traces = new[] { 3 } } })));
            Assert.Equal(new object[] { "blue", "blue", "grey", "grey", "grey" }, ((ArrayList)update["fractions"]).Cast<Dictionary<string, object>>().Select(f => f["color"]));
        }
    }
}
