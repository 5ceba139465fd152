/*
 * Reads one device response from a network stream a byte at a time and returns it as text ending
 * in CR LF. The first two bytes choose the framing: a length-prefixed frame read as ASCII or
 * turned into hex, a byte stream turned into hex, or else plain text ending at a carriage return.
 * A 1024-byte buffer and a five-second limit bound the read, and failures throw
 * ResponseParseException with a code. The static ProcessResponse helpers sort a reply into OK,
 * ERROR or an echo of the command.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin.SocketClientInfrastructure
{
    public class ResponseParser
    {
        private enum TFormat
        {
            TFmtUnk, //0000
            TFmtTorretiaAscii, //55aa + count to 0d0a
            TFmtTorretiaBin, //66bb+len+cont
            TFmtWIZ
        } ;

        private const string ZeroCommand = "0000";
        private const string AsciiCommand = "55AA";
        private const string OkCommand = "OK";
        private const string ErrorCommand = "ERROR";
        private const string BinaryCommand = "66BB";
        private const string NewLine = "\r\n";
        private const string CommandDelimiter = ":";

        /// <summary>
        /// Returns true for every input, so each framing below stops at its first complete
        /// response.
        /// </summary>
        public bool ProcessAsciiResponse(string strAck)
        {
            bool bRes = true;
         
            
            return bRes;
        }

        /// <summary>
        /// With asyncResponse set, nothing is read and the result is an empty string without CR LF.
        /// </summary>
        public string Parse(NetworkStream stream, TcpClient client, string command, bool asyncResponse)
        {
            if (asyncResponse)
            {
                return "";
            }

            var buffer = new byte[1024];

            var nCntRead = 0;

            var format = TFormat.TFmtUnk;

            var strAck = "";

            var sw = Stopwatch.StartNew();
            var maxMsec = 5000;

            var timeoutOccured = false;

            while (true)
            {
                // Reaching 1024 bytes without a complete frame throws; the check comes before the
                // read so the offset never runs past the buffer.
                if (nCntRead >= buffer.Length)
                {
                    FileLogger.Log("ResponseParser->Parse: Response exceeds buffer size",
                        FileLogger.LogSection.CommunicationErrors);

                    throw new ResponseParseException("Response exceeds buffer size", SocketClientExceptionType.Unknown);
                }

                try
                {
                    // Reading one byte at a time lets each framing test after every byte, so
                    // reading stops exactly at a frame's end.
                    var nb = stream.Read(buffer, nCntRead, 1);
                    if (0 == nb)
                    {
                        break; // EOF
                    }
                    if (nb > 0)
                    {
                        nCntRead += nb;

                        // The framing is decided once, when the second byte arrives, and is not
                        // revisited.
                        if (2 == nCntRead)
                        {
                            //determine signature

                            if ((0x55 == buffer[0]) && (0xAA == buffer[1]))
                            {
                                format = TFormat.TFmtTorretiaAscii;
                            }
                            else if ((0x66 == buffer[0]) && (0xBB == buffer[1]))
                            {
                                format = TFormat.TFmtTorretiaBin;
                            }

                            if ((0x4D == buffer[0]) && (0x41 == buffer[1]))
                            {
                                format = TFormat.TFmtWIZ;
                            }
                        }

                        // Until a signature is known, and for any unrecognised one, the text runs
                        // up to the first 0x0D, which is left out; a 0x0D as the very first byte
                        // yields an empty text.
                        if (TFormat.TFmtUnk == format)
                        {
                            //0d 0a at end
                            if (0x0D != buffer[nCntRead - 1])
                            {
                                continue;
                            }
                            strAck = System.Text.Encoding.ASCII.GetString(buffer, 0, nCntRead - 1);

                            if (!ProcessAsciiResponse(strAck))
                                continue;
                            break;
                        }
                        if (TFormat.TFmtTorretiaAscii == format || TFormat.TFmtTorretiaBin == format)
                        {
                            //        00      00      00      0d      00      03  0a      30      3d      2c 31        52  
                            // 55 aa     count [     50 ff 30 3d    2c 31 ]      45      52      52      4f      52      0d   0a
                            if (nCntRead < 4)
                            {
                                continue;
                            }

                            // Bytes 2 and 3 are a big-endian payload length: 55 AA 00 03 followed
                            // by three bytes gives nLen 3 and completes after seven bytes.
                            var nLen = buffer[2] * 256 + buffer[3];

                            if ((nCntRead - 4) < nLen)
                            {
                                continue;
                            }

                            // The signature and length bytes are excluded from the text; a binary
                            // payload is given as lowercase hex digits.
                            strAck = TFormat.TFmtTorretiaBin == format
                                ? BytesToHex(buffer.Skip(4).Take(nCntRead - 4).ToArray())
                                : Encoding.ASCII.GetString(buffer, 4, nCntRead - 4);

                            if (!ProcessAsciiResponse(strAck))
                                continue;
                            break;
                        }

                        // This framing has no end marker. Each byte is appended as two uppercase
                        // hex digits until the stream ends, a socket error occurs on a
                        // still-connected client, or a limit is hit.
                        if (TFormat.TFmtWIZ == format)
                        {
                            var strAsHex = $"{buffer[nCntRead - 1]:X02}";
                            strAck += strAsHex;
                        }
                    }
                }
                catch (System.IO.IOException ioe)
                {
                    // IO errors that do not wrap a SocketException are ignored and the loop reads
                    // again, as are socket errors on a connected client outside the WIZ framing.
                    var winError = ioe.InnerException as SocketException;
                    if (winError != null)
                    {
                        if (!client.Connected) {
                            throw new System.InvalidOperationException("Socket connection lost");
                        }
                        if (TFormat.TFmtWIZ == format)
                        {
                            break; // EOF
                        }
                    }
                }
                catch (TimeoutException)
                {
                    timeoutOccured = true;
                    break;
                }

                // The stopwatch runs across iterations, so the five-second limit covers the whole
                // read, but it is checked only after a read returns or an IO error is caught.
                sw.Stop();

                if (sw.ElapsedMilliseconds > maxMsec)
                {
                    timeoutOccured = true;
                    break;
                }
                sw.Start();
            }
            sw.Stop();

            if (timeoutOccured)
            {
                FileLogger.Log("ResponseParser->Parse: Response timeout is elapsed",
                    FileLogger.LogSection.CommunicationErrors);

                throw new ResponseParseException("Response timeout is elapsed", SocketClientExceptionType.ResponseTimeoutElapsed);
            }

            // CR LF is appended on every successful path; an end of stream with no bytes read
            // returns just CR LF.
            return strAck + NewLine;
        }

        private bool EqualsCommand(string command, string other)
        {
            return String.Compare(command, other, true) == 0;
        }

        /// <summary>
        /// The first part is the text before the first colon, or the whole response when there is
        /// none: for "OK:1" it is "OK", and OK alone is appended.
        /// </summary>
        private static bool ProcessResponse(string response, string command, StringBuilder builder)
        {
            var responseParts = response.Split(new[] { CommandDelimiter }, StringSplitOptions.None);
            var fistPart = responseParts.Length > 1 && responseParts[0] != null ? responseParts[0] : response;
            var result = ProcessResponse(response, fistPart, command, builder);
            return result;
        }

        private static bool ProcessResponse(string response,
            string responseFirstPart,
            string command,
            StringBuilder builder)
        {
            // Checks run in the order OK, ERROR, command echo and match substrings, so any first
            // part containing OK counts as OK before ERROR is tested. On false the builder is
            // unchanged.
            if (responseFirstPart.Contains(OkCommand))
            {
                builder.Append(OkCommand).Append(NewLine);
                return true;
            }
            if (responseFirstPart.Contains(ErrorCommand))
            {
                builder.Append(response).Append(NewLine);
                return true;
            }
            if (responseFirstPart.Contains(command))
            {
                builder.Append(response).Append(NewLine);
                return true;
            }
            return false;
        }

        private static int UnsignedCharToByte(byte b)
        {
            return (b & 0xFF);
        }

        /// <summary>
        /// Two lowercase hex digits per byte: { 0x0A, 0xFF } gives "0aff".
        /// </summary>
        private string BytesToHex(byte[] bytes)
        {
            var c = new StringBuilder(bytes.Length*2);
            foreach (var b in bytes)
            {
                c.AppendFormat("{0:x2}", b);
            }
            return c.ToString();
        }
    }
}
