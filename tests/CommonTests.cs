using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using com.mt.Torretia.common.broadcasting;
using com.mt.Torretia.common.data.acquisition.service;
using com.mt.Torretia.common.licensing.service;
using com.mt.Torretia.common.model;
using com.mt.Torretia.common.model.instrument;
using com.mt.Torretia.common.model.program;
using com.mt.Torretia.common.nio.socket.model;
using Xunit;

public class CommonTests
{
    [Fact]
    public void LicenceGivesADidForTheMacAndRefusesMadeUpOrAlteredLids()
    {
        var service = new LicenseService("00:1A:2B:3C:4D:5E");

        string did = service.generateDID();

        Assert.Matches(new Regex("^[4-9A-Z]{4}(-[4-9A-Z]{4}){4}$"), did);
        // A DID passes the LID's form and check sum but is not a key for this machine.
        Assert.False(service.checkLID(did).isValid());
        // Changes the third character of the second group by one, so the altered key differs from
        // the DID in exactly one place; a Z becomes Y so it stays a letter.
        char c = did[7] == 'Z' ? 'Y' : (char)(did[7] + 1);
        string altered = did.Substring(0, 7) + c + did.Substring(8);
        Assert.False(service.checkLID(altered).isValid());
        // A key in the right form that was never issued must still be refused.
        var madeUp = service.checkLID("ABCD-EFGH-JKLM-NPQR-STUV");
        Assert.False(madeUp.isValid());
        Assert.False(service.checkLID("not a key").isValid());
        // The page gets the licence as a bean JSON object.
        var json = new org.json.JSONObject((object)madeUp);
        Assert.False((bool)json.get("valid"));
        Assert.Equal(0, json.getInt("type"));
    }

    /// <summary>A device on 127.0.0.1 that answers CR-ended commands as the project's emulators do.</summary>
    private sealed class Peer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, read back through Port.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> Received = new List<string>();
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public Peer(Func<string, string> answer, bool framed)
        {
            listener.Start();
            // Serves a single client; the thread ends when that client closes or the listener
            // stops.
            new Thread(() =>
            {
                try
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var line = new StringBuilder();
                        int b;
                        while ((b = stream.ReadByte()) >= 0)
                        {
                            // Commands end at CR only; any other byte, LF included, stays part of
                            // the command.
                            if (b != '\r') { line.Append((char)b); continue; }
                            string command = line.ToString();
                            line.Clear();
                            lock (Received) Received.Add(command);
                            string reply = answer(command);
                            // A null answer keeps the peer silent, as a device that ignores the
                            // command; an empty answer still sends a bare CR.
                            if (reply == null) continue;
                            byte[] text = Encoding.ASCII.GetBytes(reply + "\r");
                            // Framed replies start with 55 AA and a two-byte big-endian length
                            // that counts the trailing CR, e.g. a 44-byte reply gives 00 2D.
                            byte[] frame = framed ? new byte[] { 0x55, 0xAA, (byte)(text.Length >> 8), (byte)text.Length }.Concat(text).ToArray() : text;
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Stop();
    }

    [Fact]
    public void IdentifyRepliesAreReadInBothFramingsAndFromAWizModule()
    {
        const string uvd = "IDENTIFY:2,Torretia,UVD21L,FOD141210011,2,2";
        const string p41s = "IDENTIFY:3,Torretia,P4.1S,FAP141100002,0,2";
        var handler = new BroadcastResponseHandler();

        using (var framed = new Peer(c => c == "IDENTIFY?" ? uvd : "", true))
            Assert.Equal(uvd, handler.ProcessNonTorretiaInstruments("127.0.0.1", framed.Port).TrimEnd());
        using (var plain = new Peer(c => c == "IDENTIFY?" ? p41s : "", false))
            Assert.Equal(p41s, handler.ProcessNonTorretiaInstruments("127.0.0.1", plain.Port).TrimEnd());

        // A WIZ module's broadcast reply names the TCP port (after LP) its instrument listens on.
        using (var wiz = new Peer(c => c == "IDENTIFY?" ? uvd : "", true))
        {
            byte[] reply = Encoding.ASCII.GetBytes("MA\x00\x08\xDC\x01\x02\x03\r\nLI10.0.0.5\r\nLP" + wiz.Port + "\r\n");
            var device = handler.getDevice("127.0.0.1", 50001, reply);
            Assert.Equal(wiz.Port, device.getInt("port"));
            Assert.Equal(uvd, device.getString("message").TrimEnd());
        }

        // A WIZ module's own reply (starting "MA") is read as hex digits, from its second byte on
        // (as the program's copy of the parser does), until the module closes.
        var module = new TcpListener(IPAddress.Loopback, 0);
        module.Start();
        new Thread(() =>
        {
            using (var client = module.AcceptTcpClient())
                client.GetStream().Write(new byte[] { 0x4D, 0x41, 0x00, 0x08, 0xDC, 0x0D }, 0, 6);
        }) { IsBackground = true }.Start();
        var socket = new java.net.Socket();
        socket.connect(new java.net.InetSocketAddress("127.0.0.1", ((IPEndPoint)module.LocalEndpoint).Port), 1000);
        // A one-second timeout makes a hung read fail the test instead of blocking it.
        socket.setSoTimeout(1000);
        // The first byte is skipped and the rest, CR included, comes back as hex: 41 00 08 DC 0D
        // gives "410008DC0D".
        Assert.Equal("410008DC0D", new ResponseParser().getAnswer(new java.io.DataInputStream(socket.getInputStream()), "IDENTIFY"));
        socket.close();
        module.Stop();

        // Our own request heard back is no device.
        Assert.Null(handler.getDevice("127.0.0.1", 50001, Encoding.ASCII.GetBytes("IDENTIFY?")));
    }

    [Fact]
    public void ADeviceWithoutIdentifyIsNamedFromItsSerialNumberAndAMissingOneIsUnknown()
    {
        var handler = new BroadcastResponseHandler();
        // The device leaves ST unanswered and refuses IDENTIFY?, so the name has to come from "SN
        // 4711", giving IFU4711.
        using (var ifu = new Peer(c => c == "SN" ? "SN 4711" : c == "IDENTIFY?" ? "?" : null, false))
        {
            Assert.Equal("IDENTIFY:11,TORRETIA,IFU2,IFU4711,1,5", handler.ProcessNonTorretiaInstruments("127.0.0.1", ifu.Port));
            // The order of the commands is part of the contract: ST is tried, and given up on,
            // before SN.
            lock (ifu.Received) Assert.Equal(new[] { "IDENTIFY?", "ST", "SN" }, ifu.Received);
        }

        int closedPort;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        // Starting and stopping a listener yields a port that nobody listens on, so the connection
        // is refused.
        probe.Start();
        closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Assert.StartsWith("IDENTIFY:0,TORRETIA,UNKNOWN", handler.ProcessNonTorretiaInstruments("127.0.0.1", closedPort));
    }

    [Fact]
    public void InstrumentFactoryMapsEachModelCodeToItsDriver()
    {
        // Model codes match case-sensitively: "p4.1s", "UNKNOWN" and "" fall back to
        // SmallInstrument, and every instrument keeps the code it was given.
        var expected = new Dictionary<string, Type>
        {
            ["P4.1S"] = typeof(P41SInstrument), ["VICI VALVE"] = typeof(ViciValveInstrument), ["P61L"] = typeof(P61LInstrument),
            ["P8.1L"] = typeof(P81LInstrument), ["ASM21L"] = typeof(ObmevanInstrument), ["ASM2.2L"] = typeof(SimpleInstrument),
            ["UVD21L"] = typeof(UVD21LInstrument), ["UVD2.1S"] = typeof(UVD21SInstrument), ["TORRETIA VALVE"] = typeof(TorretiaValveInstrument),
            ["P2.1S"] = typeof(SmallInstrument), ["AS3950"] = typeof(SparkInstrument), ["AS6.1L"] = typeof(SparkInstrument),
            ["AS1"] = typeof(SparkInstrument), ["CT2.1"] = typeof(CT21Instrument), ["CT6.1L"] = typeof(CT61LInstrument),
            ["MWD2.1L"] = typeof(DAD21LInstrument), ["DAD2.1L"] = typeof(DAD21LInstrument), ["DAD6.1L"] = typeof(DAD21LInstrument),
            ["RID2.1L"] = typeof(RID21LInstrument), ["VALVE 6"] = typeof(TorretiaValveInstrument), ["VALVE 12"] = typeof(TorretiaValveInstrument),
            ["VALVE 16"] = typeof(TorretiaValveInstrument), ["VALVE LI"] = typeof(TorretiaValveInstrument), ["P21L"] = typeof(P61LInstrument),
            ["P2.2L"] = typeof(P61LInstrument), ["WIZ"] = typeof(WIZInstrument), ["IFU2"] = typeof(IFU2Instrument),
            ["VU4.1"] = typeof(VU41Instrument), ["FOXY-R1"] = typeof(FoxyR1Instrument), ["UNKNOWN"] = typeof(SmallInstrument),
            ["p4.1s"] = typeof(SmallInstrument), [""] = typeof(SmallInstrument),
        };
        foreach (var entry in expected)
        {
            BaseInstrument instrument = InstrumentFactory.createInstrument(entry.Key, null);
            Assert.IsType(entry.Value, instrument);
            Assert.Equal(entry.Key, instrument.getInstrumentModel());
        }
        Assert.IsType<SmallInstrument>(InstrumentFactory.createInstrument(null, null));
        Assert.True(InstrumentFactory.createInstrument("VALVE 6", null).IsValve());
        Assert.False(InstrumentFactory.createInstrument("P61L", null).IsValve());
    }

    /// <summary>
    /// The acquisition service logs from its own threads, so every access to Lines is locked.
    /// </summary>
    private sealed class Log : TorretiaLogger
    {
        public readonly List<string> Lines = new List<string>();
        public void debug(string message) { lock (Lines) Lines.Add(message); }
        public void dispose() { }
        public int Count(string prefix) { lock (Lines) return Lines.Count(l => l.StartsWith(prefix)); }
    }

    [Fact]
    public void ARunWrittenByTheAcquisitionServiceReadsBackWithItsAttributesAndCompounds()
    {
        // The name has no extension; the run is written to name + ".h5".
        string name = Path.Combine(Path.GetTempPath(), "run-" + Guid.NewGuid().ToString("N"));
        var log = new Log();
        var definition = new ProgramDefinitionModel(7, "Gradient", 60);
        var lines = new[] { new ProgramModel(7, 0, "detection", "UVD21L", "SN1", "WL:254", "0", "detection", "UV") };
        var integrations = new[] { new ProgramIntegrationParametersModel { } };
        integrations[0].setName("peaks");
        integrations[0].setThreshold(1.5f);
        var request = new TorretiaDataAcquisitionRequest();
        request.setFilename(name);
        request.setDuration(60);
        request.setUsername("anna");
        request.setSampleId("S-1");
        request.setProgramDefinition(definition);
        request.setProgramIntegrations("{\"mode\":1}");
        request.setStartTime("10:00");
        request.setComment("test run");
        var service = new DataAcquisitionService(request, lines, integrations, log);
        service.registerInstrument("UVD21L", "SN1", "u1", 10f, "{\"wl\":254}");
        service.registerInstrument("UVD21L", "SN2", "u2", 10f, "{\"wl\":280}");
        service.start();
        service.resumeDataAcquisition();
        // Waits up to 100 × 50 ms = 5 s, so data is pushed only after the service has logged both
        // devices as added.
        for (int wait = 0; wait < 100 && log.Count("DA: added device") < 2; wait++) Thread.Sleep(50);

        // Data frames as the UVD21L emulator sends them (55 AA framed, no CR), cut up as the selector loop does.
        BaseInstrument parser = InstrumentFactory.createInstrument("UVD21L", log);
        foreach (var uuid in new[] { "u1", "u2" })
        {
            for (int i = 0; i < 25; i++)
            {
                // The first field is a time in ms from 1000 in steps of 100; SN2's signal is
                // offset by 100 so the two traces can be told apart.
                byte[] text = Encoding.ASCII.GetBytes($"DT:{1000 + i * 100},5,0,{(uuid == "u1" ? i : 100 + i)}");
                var buffer = java.nio.ByteBuffer.allocate(1024);
                // The high length byte is 0 because every text here is shorter than 256 bytes,
                // e.g. "DT:1000,5,0,0" is 13.
                buffer.put(new byte[] { 0x55, 0xAA, 0, (byte)text.Length }.Concat(text).ToArray());
                var responses = parser.parseResponse(buffer);
                Assert.Equal(1, responses.size());
                var response = (TorretiaResponse)responses.get(0);
                Assert.True(response.isDataAcquisition());
                response.setUuid(uuid);
                service.pushDataAcquisitionResponse(response);
            }
        }
        // Gives the service time to take the pushed responses before it is stopped.
        Thread.Sleep(500);
        // The status is set before the interrupt, and "finished" is what the file reads back.
        request.setStatus("finished");
        service.interrupt(request);
        service.join();

        try
        {
            var reader = new DataAcquisitionReaderService(log);
            var info = reader.getFileInfo(name);
            Assert.Equal(60L, info.get("duration"));
            Assert.Equal("anna", info.getString("username"));
            Assert.Equal("finished", info.getString("status"));
            Assert.Equal("{\"mode\":1}", info.getString("integrations"));
            Assert.Equal("[\"/UVD21L/SN1\",\"/UVD21L/SN2\"]", info.get("instruments").ToString());
            Assert.Equal("[{\"wl\":254},{\"wl\":280}]", info.get("instrumentSettings").ToString());
            var def = (org.json.JSONObject)info.get("program-definition");
            Assert.Equal(7, def.getInt("programId"));
            Assert.Equal("Gradient", def.getString("name"));
            var line = ((org.json.JSONArray)info.get("program-lines")).toString();
            Assert.Contains("\"UVD21L\"", line);
            Assert.Contains("\"WL:254\"", line);
            var integration = ((org.json.JSONArray)info.get("program-integrations")).getJSONObject(0);
            Assert.Equal("peaks", integration.getString("name"));
            Assert.Equal(1.5, Convert.ToDouble(integration.get("threshold")));
            // The first second of each trace: 11 rows of [elapsed ms, 5, 0, signal].
            var sample = (org.json.JSONObject)info.get("sampleData");
            // Times are stored relative to the first frame: 1000 becomes 0, and 0 to 1000 ms
            // inclusive gives the 11 rows.
            Assert.StartsWith("[[0,5,0,0],[100,5,0,1],", sample.get("SN1").ToString());
            Assert.StartsWith("[[0,5,0,100],[100,5,0,101],", sample.get("SN2").ToString());

            // Every recorded serial number comes back, each with all 25 rows.
            java.util.Map traces = reader.getFullData(name, "");
            Assert.Equal(2, traces.size());
            // The map is keyed by instrument objects, so it is re-keyed by serial number.
            var bySerial = traces.keySet().toArray().Cast<BaseInstrument>().ToDictionary(i => i.getSerialNumber(), i => (long[][])traces.get(i));
            Assert.Equal(new[] { "SN1", "SN2" }, bySerial.Keys.OrderBy(k => k));
            Assert.Equal(25, bySerial["SN1"].Length);
            // Row 24 of SN2: 1000 + 24 × 100 = 3400 ms raw, 2400 elapsed, signal 100 + 24 = 124.
            Assert.Equal(new long[] { 2400, 5, 0, 124 }, bySerial["SN2"][24]);
        }
        finally
        {
            // Removes the run file even when an assertion fails.
            File.Delete(name + ".h5");
        }
    }
}
