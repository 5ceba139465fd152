/*
 * Turns broadcast replies into JSON device records of ip, port and message, and probes devices
 * over TCP for an identification string. getDevice decodes the reply bytes and, depending on the
 * message prefix or the source port, replaces the message with the answer from
 * ProcessNonTorretiaInstruments or ProcessDIGIInstruments. getMMDevices expands each "IDENTIFY:98"
 * record into one record per listed sub-device and swaps these in for matching placeholder
 * entries. Each probe method opens its own connection, swallows every failure and falls back to a
 * fixed default identification string.
 */
using System;
using com.mt.Torretia.common.model.instrument;
using com.mt.Torretia.common.socket;
using java.io;
using java.lang;
using java.net;
using org.json;
using Exception = System.Exception;
using String = java.lang.String;

namespace com.mt.Torretia.common.broadcasting {
    public class BroadcastResponseHandler : java.lang.Object {
        private const string IP_KEY = "ip";
        private const string PORT_KEY = "port";
        private const string MESSAGE_KEY = "message";

        /// <summary>
        /// Asks the device at ip:port to identify itself. If the reply to "IDENTIFY?" does not
        /// start with IDENTIFY, it falls back to sending "ST" and then "SN", and builds an
        /// identification string from the serial. Any exception leaves the default string in place.
        /// </summary>
        public virtual string ProcessNonTorretiaInstruments(string ip, int port) {
            string msg_responce = "IDENTIFY:0,TORRETIA,UNKNOWN,Not available,00,00,00";

            Socket s = new Socket();
            try {
                var sa = new InetSocketAddress(ip, port);
                s.setTcpNoDelay(true);
                // Both the connect wait and each later read are limited to 1000 ms, so a silent
                // device ends in an exception and the default result.
                s.connect(sa, 1000);
                s.setSoTimeout(1000);

                string command = "IDENTIFY?\r";
                byte[] bytes1 = String.instancehelper_getBytes(command, "US-ASCII");
                BufferedOutputStream stream = new BufferedOutputStream(s.getOutputStream());
                int bufferSize = 1024;
                byte[] bytes2 = new byte[bufferSize];
                DataInputStream dataInputStream = new DataInputStream(s.getInputStream());

                // Discards input that was already pending, so it is not taken as the answer to
                // IDENTIFY?. Reads of 1024 bytes continue until one returns fewer than 1024.
                if (dataInputStream.available() > 0)
                    while (true) 
                        if (dataInputStream.read(bytes2, 0, bufferSize) < 1024)
                            break;

                stream.write(bytes1);
                stream.flush();

                // The reply is used only if it starts with IDENTIFY; anything else goes to the
                // ST/SN path.
                string revtext = new ResponseParser().getAnswer(dataInputStream, "IDENTIFY");
                if (String.instancehelper_startsWith(revtext, "IDENTIFY")) {
                    msg_responce = revtext;
                } else {
                    command = "ST\r";
                    bytes1 = String.instancehelper_getBytes(command, "US-ASCII");
                    stream.write(bytes1);
                    stream.flush();

                    // The repeated reads after ST sit in their own try, so any exception just ends
                    // them and the SN query still runs.
                    try {
                        do {
                            revtext = new ResponseParser().getAnswer(dataInputStream, "!");
                        } while (!object.ReferenceEquals(revtext, ""));
                    } catch (Exception) {
                    }

                    try {
                        string command2 = "SN\r";
                        byte[] bytes3 = String.instancehelper_getBytes(command2, "US-ASCII");
                        stream.write(bytes3);
                        stream.flush();
                        string answer = new ResponseParser().getAnswer(dataInputStream, "SN");
                        // The serial is the second space-separated token, so "SN 1234" fills %s
                        // with 1234, giving an identification ending "IFU1234,1,5". A reply
                        // without a space keeps the default.
                        if (String.instancehelper_split(answer, " ").Length > 1)
                        {
                            answer = String.instancehelper_split(answer, " ")[1];
                            string format = "IDENTIFY:11,TORRETIA,IFU2,IFU%s,1,5";
                            msg_responce = String.format(format, answer);
                        }
                    }
                    catch (SocketReadException)
                    {
                    }
                    catch (SocketException)
                    {
                    }
                    catch (Exception) { }
                }
            }
            catch (SocketReadException) {
            }
            catch (SocketException) {
            }
            catch (Exception) {
            }

            // Runs after every outcome because all exceptions above are caught, so the socket is
            // closed on success and on failure.
            if (s != null) {
                try {
                    s.close();
                } catch (IOException) { }
            }

            return msg_responce;
        }

        /// <summary>
        /// Reads model, serial and revision data through a DigiClient and formats them into an
        /// "IDENTIFY:4" string. A failed connection or any exception closes the client and returns
        /// the default string.
        /// </summary>
        public virtual string ProcessDIGIInstruments(string ip, int port) {
            string msg_format    = "IDENTIFY:4,TORRETIA,%s,%s,%s,%s,%s";
            string msg_responce  = "IDENTIFY:0,TORRETIA,UNKNOWN,Not available,00,00,00";

            DigiClient digiClient = new DigiClient();
            try {
                if (!digiClient.CreateConnection(ip, port)) {
                    digiClient.CloseConnection();
                    return msg_responce;
                }

                string domain = "";
                string serial = "";
                string revision = "";
                string model = "";
                string encryptedSerial = "";
                SparkCommand sparkCommand = new SparkCommand("1001", "  0185");
                SparkCommand sparkCommand2 = digiClient.SendCommand(sparkCommand);

                // Domain comes from value 1, while serial and revision each join two values as
                // decimal digits; values 12 and 345 at positions 2 and 3 give serial "12345". If
                // this reply is not correct, all three stay empty.
                if (sparkCommand2.isCorrect()) {
                    domain = String.format("%d", Integer.valueOf(sparkCommand2.getValue(1)));
                    serial = String.format("%d%d", Integer.valueOf(sparkCommand2.getValue(2)), Integer.valueOf(sparkCommand2.getValue(3)));
                    revision = String.format("%d%d", Integer.valueOf(sparkCommand2.getValue(4)), Integer.valueOf(sparkCommand2.getValue(5)));
                }

                sparkCommand = new SparkCommand("1001", "  0186");
                sparkCommand2 = digiClient.SendCommand(sparkCommand);

                if (sparkCommand2.isCorrect()) {
                    string key   = String.format("%d%d", Integer.valueOf(sparkCommand2.getValue(4)), Integer.valueOf(sparkCommand2.getValue(5)));
                    int    items = 0;

                    // Only when key is "12" is a further query sent; values 3, 4 and 5 joining to
                    // "139" select the second model name through items.
                    if (String.instancehelper_equals(key, "12")) {
                        sparkCommand = new SparkCommand("1001", "  0183");
                        sparkCommand2 = digiClient.SendCommand(sparkCommand);
                        if (sparkCommand2.isCorrect()) {
                            string serial2 = String.format("%d%d%d", Integer.valueOf(sparkCommand2.getValue(3)), Integer.valueOf(sparkCommand2.getValue(4)), Integer.valueOf(sparkCommand2.getValue(5)));
                            if (String.instancehelper_equals(serial2, "139")) items = 1;
                        }
                    }

                    // Key "13" picks one name outright; any other key picks between two names by
                    // items (0 or 1).
                    model = !String.instancehelper_equals(key, "13") ? items == 0 ? "AS3950" : "AS1" : "Sineas";
                }

                // This reply is read without an isCorrect check, and its value becomes the serial
                // text in the result.
                sparkCommand = new SparkCommand("1000", "  2511");
                sparkCommand2 = digiClient.SendCommand(sparkCommand, 22);
                encryptedSerial = sparkCommand2.getValue();

                // This substring match overrides whatever model the earlier queries chose.
                if (String.instancehelper_contains(encryptedSerial, CharSequence.Cast("FZB")) || String.instancehelper_contains(encryptedSerial, CharSequence.Cast("FZC"))) 
                    model = "AS6.1L";

                // Revision is not checked, so an empty revision still gives a full response; if
                // any other field is empty, the default is returned.
                if (!String.instancehelper_isEmpty(model) && !String.instancehelper_isEmpty(encryptedSerial) && !String.instancehelper_isEmpty(domain) && !String.instancehelper_isEmpty(serial)) 
                    msg_responce = String.format(msg_format, model, encryptedSerial, domain, serial, revision);

                digiClient.CloseConnection();
            }
            catch (Exception) {
                digiClient.CloseConnection();
            }

            return msg_responce;
        }

        /// <summary>
        /// For each found device whose message starts with "IDENTIFY:98", the comma-separated
        /// fields from index 6 on are read in groups of four. Each group becomes a record, and its
        /// message is the identify answer from the parent device's ip on the port in the group's
        /// fourth field.
        /// </summary>
        public virtual JSONArray getMMDevices(JSONArray foundDevices)
        {
            JSONArray jsonArray = new JSONArray();
            for (int i = 0; i < foundDevices.length(); i++)
            {
                while (true)
                {
                    string text = foundDevices.getJSONObject(i).getString("message");
                    string text2 = foundDevices.getJSONObject(i).getString("ip");
                    if (!String.instancehelper_startsWith(text, "IDENTIFY:98"))
                        break;
                    string[] array = String.instancehelper_split(text, ",");
                    // The bound j + 4 <= length skips a trailing incomplete group; with 14 fields,
                    // groups start at 6 and 10.
                    for (int j = 6; j + 4 <= array.Length; j += 4)
                    {
                        long num = Long.parseLong(array[j + 1]);
                        string text4 = String.format("%d.%d.%d.%d", Long.valueOf(num >> 24 & 0xFF), Long.valueOf(num >> 16 & 0xFF), Long.valueOf(num >> 8 & 0xFF), Long.valueOf(num & 0xFF));
                        // An empty third field defaults the record's port to "10001"; this port is
                        // stored as a string, not an int.
                        string text5 = (!String.instancehelper_isEmpty(array[j + 2])) ? array[j + 2] : "10001";
                        string text6 = array[j + 3];
                        JSONObject jsonObject = new JSONObject();
                        jsonObject.put("ip", text4);
                        jsonObject.put("port", text5);
                        string text7 = ProcessNonTorretiaInstruments(text2, Integer.parseInt(text6));
                        if (!String.instancehelper_isEmpty(text7))
                        {
                            jsonObject.put("message", text7);
                            jsonArray.put(jsonObject);
                        }
                    }

                    break;
                }
            }

            // Each new record whose ip matches a found device still carrying the "IDENTIFY:0,"
            // default message is appended to foundDevices, and that placeholder is then removed.
            // Only the first match is replaced.
            for (int k = 0; k < jsonArray.length(); k++)
            {
                JSONObject jsonObject2 = jsonArray.getJSONObject(k);
                string text8 = jsonObject2.getString("ip");
                int num2 = -1;
                for (int l = 0; l < foundDevices.length(); l++)
                    if (String.instancehelper_equals(text8, foundDevices.getJSONObject(l).getString("ip")) && String.instancehelper_startsWith(foundDevices.getJSONObject(l).getString("message"), "IDENTIFY:0,"))
                    {
                        num2 = l;
                        break;
                    }
                if (num2 < 0)
                    continue;
                // The put goes first and appends at the end, so index num2 still points at the
                // placeholder when remove runs.
                foundDevices.put(jsonObject2).remove(num2);
            }

            return jsonArray;
        }

        /// <summary>
        /// Returns null for request packets; otherwise returns a record that holds the raw reply
        /// unless a probe replaced it.
        /// </summary>
        public virtual JSONObject getDevice(string address, int port, byte[] data)
        {
            if (BroadcastMessages.isRequest(data)) return null;
            StringBuilder stringBuilder = new StringBuilder();
            // Zero bytes are dropped and every other byte is taken as one char, so padding does
            // not reach the message text.
            for (int i = 0; i < data.Length; i++)
                if (data[i] != 0)
                    stringBuilder.append((char) (sbyte) data[i]);
            string text = stringBuilder.toString();
            JSONObject jsonObject = new JSONObject();
            jsonObject.put("ip", address);
            jsonObject.put("port", port);
            jsonObject.put("message", text);
            // The checks run in order: a "MA" prefix wins over the 30718 source port, which in
            // turn wins over a "DIGI" prefix.
            if (String.instancehelper_startsWith(text, "MA"))
            {
                // The port is the text between the last "LP" and the next CRLF, so
                // "...LP10001\r\n" gives 10001. num > 0 rejects a missing "LP" and one at index 0.
                int num = String.instancehelper_lastIndexOf(text, "LP");
                int num2 = String.instancehelper_indexOf(text, "\r\n", num);
                if (num > 0 && num2 > num)
                {
                    string s = String.instancehelper_substring(text, num + 2, num2);
                    int num3 = Integer.parseInt(s);
                    string text2 = ProcessNonTorretiaInstruments(address, num3);
                    if (!String.instancehelper_equals("", text2))
                    {
                        jsonObject.put("port", num3);
                        jsonObject.put("message", text2);
                        return jsonObject;
                    }
                }
            }
            else if (port == 30718)
            {
                // Replies from source port 30718 are probed on fixed port 10001.
                int num4 = 10001;
                string text3 = ProcessNonTorretiaInstruments(address, num4);
                if (!String.instancehelper_equals("", text3))
                {
                    jsonObject.put("port", num4);
                    jsonObject.put("message", text3);
                    return jsonObject;
                }
            }
            else if (String.instancehelper_startsWith(text, "DIGI"))
            {
                // DIGI replies are probed on fixed port 2101 through ProcessDIGIInstruments.
                int num5 = 2101;
                string text4 = ProcessDIGIInstruments(address, num5);
                if (!String.instancehelper_isEmpty(text4))
                {
                    jsonObject.put("port", num5);
                    jsonObject.put("message", text4);
                    return jsonObject;
                }
            }

            // If no branch returned early, the record keeps the sender's port and the raw reply
            // text.
            return jsonObject;
        }

        /// <summary>
        /// Sends "IDENTIFY:" followed by mcInstr_ip and returns the reply if it starts with
        /// IDENTIFY; otherwise it returns the fixed default string. Connect and read waits are 500
        /// ms, and failures are swallowed.
        /// </summary>
        public virtual string ProcessUnknownInstruments(string ip, int port, long mcInstr_ip)
        {
            string text2 = "IDENTIFY:99,Torretia,McModule,1111,5,1.11,1,2886731249,2101";
            Socket socket = new Socket();
            try
            {
                InetSocketAddress endpoint = new InetSocketAddress(ip, port);
                socket.setTcpNoDelay(true);
                socket.connect(endpoint, 500);
                socket.setSoTimeout(500);
                string text3 = $"IDENTIFY:{mcInstr_ip}\r";
                byte[] bytes = String.instancehelper_getBytes(text3, "US-ASCII");
                BufferedOutputStream bufferedOutputStream = new BufferedOutputStream(socket.getOutputStream());
                byte[] array = new byte[1024];
                DataInputStream dataInputStream = new DataInputStream(socket.getInputStream());
                int num;
                // Discards pending input before the request, reading as many bytes as available
                // reports. It stops once a read returns fewer than 1024 bytes or none at all.
                if (dataInputStream.available() > 0)
                {
                    do
                    {
                        num = dataInputStream.read(array, 0, dataInputStream.available());
                        if (num < 1024)
                        {
                            break;
                        }
                    }
                    while (num > 0);
                }
                bufferedOutputStream.write(bytes);
                bufferedOutputStream.flush();
                string revtext = new ResponseParser().getAnswer(dataInputStream, "IDENTIFY");
                if (String.instancehelper_startsWith(revtext, "IDENTIFY"))
                {
                    text2 = revtext;
                }
            }
            catch (SocketReadException)
            {
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
            if (socket != null)
            {
                try
                {
                    socket.close();
                }
                catch (IOException)
                {
                }
            }
            return text2;
        }
    }
}
