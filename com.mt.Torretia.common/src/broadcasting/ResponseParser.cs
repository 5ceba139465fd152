/*
 * Reads one reply from a device stream and turns it into text, and also converts raw byte arrays
 * into strings. getAnswer reads one byte at a time and classifies the reply by its first two
 * bytes. For text replies it hands each complete line to processResponse, which decides whether
 * that line answers the given command. Accepted text builds up in a StringBuilder. An empty
 * result, a read timeout or the 5000 ms limit raises SocketReadException, while parse reports
 * empty or failed conversion as IllegalArgumentException.
 */
using System;
using System.Linq;
using System.Text;
using java.io;
using java.net;
using com.mt.Torretia.common.socket;

namespace com.mt.Torretia.common.broadcasting
{
	public class ResponseParser : java.lang.Object
	{
        private const String OK_COMMAND = "OK";

        private const String ERROR_COMMAND = "ERROR";

        private const String NEW_LINE = "\r\n";

        private const String COMMAND_DELIMITER = ":";
		
		public ResponseParser()
		{
		}
		
        public virtual string getAnswer(DataInputStream in_, String command)
        {
            var array = new byte[1024];
            var num = 0;
            var commandFormat = ResponseParser.CommandFormat.UNKNOWN;
            var stringBuilder = new StringBuilder();

            var flag = false;
            long num2 = java.lang.System.currentTimeMillis();
            while (true)
            {
                int num3;
                try
                {
                    num3 = in_.read(array, num, 1);
                }
                catch (SocketTimeoutException)
                {
                    flag = true;
                    break;
                }
                if (-1 == num3)
                {
                    break;
                }
                if (num3 > 0)
                {
                    num += num3;
                    // The format is chosen once two bytes are buffered. Because num returns to 0
                    // after each rejected line, the first two bytes of every later line are
                    // checked again.
                    if (2 == num)
                    {
                        if (85 == unsignedCharToByte(array[0]) && 170 == unsignedCharToByte(array[1]))
                        {
                            commandFormat = ResponseParser.CommandFormat.ASCII;
                        }
                        else if (102 == unsignedCharToByte(array[0]) && 187 == unsignedCharToByte(array[1]))
                        {
                            commandFormat = ResponseParser.CommandFormat.BINARY;
                        }
                        else if (0 == unsignedCharToByte(array[0]))
                        {
                            commandFormat = ResponseParser.CommandFormat.ZERO;
                        }
                        else if (77 == unsignedCharToByte(array[0]) && 65 == unsignedCharToByte(array[1]))
                        {
                            commandFormat = ResponseParser.CommandFormat.TFMTWIZ;
                        }
                    }
                    // ZERO and BINARY stop reading at once without appending anything, so the
                    // builder stays empty and the method throws.
                    if (ResponseParser.CommandFormat.ZERO == commandFormat ||
                        ResponseParser.CommandFormat.BINARY == commandFormat)
                    {
                        break;
                    }
                    if (ResponseParser.CommandFormat.UNKNOWN == commandFormat)
                    {
                        // At byte 13, the line without that byte goes to processResponse. An
                        // accepted line ends the read; otherwise num resets to 0 and the next line
                        // overwrites the buffer.
                        if (13 == array[num - 1])
                        {
                            if (ResponseParser.processResponse(
                                Encoding.ASCII.GetString(array, 0, num - 1),
                                command, stringBuilder))
                            {
                                break;
                            }
                            num = 0;
                        }
                    }
                    else if (ResponseParser.CommandFormat.TFMTWIZ == commandFormat)
                    {
                        // Every byte from the second one on is appended as two hex digits, so byte
                        // 10 becomes "0A". This mode stops only at end of stream, a read timeout
                        // or the deadline, and only end of stream returns the hex text.
                        var text = java.lang.String.format("%02X", java.lang.Byte.valueOf(array[num - 1]));
                        stringBuilder.Append(text);
                    }
                    else if (num >= 4)
                    {
                        // This header carries a big-endian payload length in bytes 2 and 3. For
                        // example, 1 and 2 give 1*256+2 = 258, so decoding waits until 258 bytes
                        // follow the 4-byte header.
                        int num4 = unsignedCharToByte(array[2]) * 256 + unsignedCharToByte(array[3]);
                        if (num - 4 >= num4)
                        {
                            if (ResponseParser.processResponse(
                                Encoding.ASCII.GetString(array, 4, num - 4),
                                command, stringBuilder))
                            {
                                break;
                            }
                            // A rejected framed reply restarts at num 0, so the next frame's
                            // header lands at the start of the buffer.
                            num = 0;
                        }
                    }
                }
                if (java.lang.System.currentTimeMillis() - num2 > 5000L)
                {
                    flag = true;
                    break;
                }
            }
            // An accepted but empty line also leaves the builder empty, and it is reported as a
            // timeout too.
            if (String.Empty == stringBuilder.ToString())
                flag = true;
            if (!flag)
                return stringBuilder.ToString();
            throw new SocketReadException("Response timeout is elapsed", ErrorCodes.ResponseTimeoutElapsed);
        }
		
		/// <summary>
		/// Drops every zero byte wherever it occurs, not only trailing padding, and turns each
		/// remaining byte into one char through a signed cast.
		/// </summary>
		public virtual string parseMessageWithoutHeader(byte[] values)
		{
			string text = "";
			for (int i = 0; i < values.Length; i++)
			{
				if ((int) values[i] != 0)
				{
					text = new StringBuilder().Append(text).Append((char)(sbyte)values[i])
						.ToString();
				}
			}
			return text;
		}
		
		private java.lang.IllegalArgumentException getException()
		{
			return new java.lang.IllegalArgumentException("Result parse exception.");
		}
		
		/// <summary>
		/// Returns the same 0–255 value as the input. For example, 170 cast to sbyte is -86, and
		/// masking with 255 gives 170 again.
		/// </summary>
		private static int unsignedCharToByte(byte b)
		{
			int num = (sbyte) b;
			return num & 255;
		}
		
		/// <summary>
		/// Trailing empty parts are ignored before counting, so "X:" counts as one part. With two
		/// or more parts, the line is accepted only if the first part contains command, and it is
		/// stored with CRLF appended; "TEMP:25" for command "TEMP" is accepted this way. A line
		/// with fewer parts is appended as it is and always accepted.
		/// </summary>
		private static bool processResponse(string response, string command, StringBuilder builder)
		{
            bool result = false;
            string[] parts = response.Split(new string[] { COMMAND_DELIMITER }, StringSplitOptions.None);
            int partCount = parts.Length;
            while (partCount > 0 && parts[partCount - 1].Length == 0)
            {
                partCount--;
            }
            if (partCount > 1)
            {
                if (parts[0].Contains(command))
                {
                    builder.Append(response).Append(NEW_LINE);
                    result = true;
                }
            }
            else
            {
                builder.Append(response);
                result = true;
            }

            return result;
        }
		
		/// <summary>
		/// Any failure during conversion becomes IllegalArgumentException, and so does a result
		/// with no characters, such as one from an empty or all-zero array.
		/// </summary>
		public virtual string parse(byte[] values)
		{
			string text;
			try
			{
				text = this.parseMessageWithoutHeader(values);
			}
			catch (Exception)
			{
                throw this.getException();
			}
			if (!text.Equals(""))
			{
				return text;
			}
            throw this.getException();
		}

		/// <summary>
		/// UNKNOWN is both the starting value and the mode for text lines ended by byte 13.
		/// </summary>
		internal enum CommandFormat
		{
			UNKNOWN,
			BINARY,
			ASCII,
			ZERO,
			TFMTWIZ
		}
	}
}
