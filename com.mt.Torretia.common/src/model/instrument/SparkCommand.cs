using System;
using System.Text;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// One exchange with an autosampler behind a DIGI module. A request is the four-digit device
    /// address followed by the six-character command, ended by CR ("1001  0185\r"). The answer
    /// echoes the address and carries its values as two-digit fields (value n at characters
    /// 4+2n..5+2n); a text answer (e.g. the encrypted serial of 2511) is read whole by getValue().
    /// </summary>
    public class SparkCommand : java.lang.Object
    {
        private const int ADDRESS_LENGTH = 4;

        private const int VALUE_LENGTH = 2;

        private readonly byte[] command;

        private readonly byte[] answer;

        public SparkCommand()
        {
            command = new byte[0];
            answer = new byte[0];
        }

        public SparkCommand(string address, string command)
        {
            this.command = Encoding.ASCII.GetBytes(address + command + "\r");
            answer = new byte[0];
        }

        public SparkCommand(byte[] buffer, int size)
        {
            command = new byte[0];
            answer = new byte[Math.Min(size, buffer.Length)];
            Array.Copy(buffer, answer, answer.Length);
        }

        public virtual byte[] getCommand()
        {
            return command;
        }

        /// <summary>
        /// An answer is correct when it starts with a four-digit address followed by at least one
        /// value field of digits (or spaces).
        /// </summary>
        public virtual bool isCorrect()
        {
            if (answer.Length < ADDRESS_LENGTH + VALUE_LENGTH)
            {
                return false;
            }
            for (int i = 0; i < ADDRESS_LENGTH; i++)
            {
                if (!char.IsDigit((char)answer[i]))
                {
                    return false;
                }
            }
            for (int i = ADDRESS_LENGTH; i + VALUE_LENGTH <= answer.Length; i++)
            {
                char c = (char)answer[i];
                if (13 == c || 10 == c || 0 == c)
                {
                    break;
                }
                if (!char.IsDigit(c) && ' ' != c)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Value field n as a number; 0 when the answer is too short or the field holds no digits.
        /// </summary>
        public virtual int getValue(int index)
        {
            int start = ADDRESS_LENGTH + index * VALUE_LENGTH;
            if (index < 0 || start + VALUE_LENGTH > answer.Length)
            {
                return 0;
            }
            string field = Encoding.ASCII.GetString(answer, start, VALUE_LENGTH).Trim();
            int value;
            return int.TryParse(field, out value) ? value : 0;
        }

        /// <summary>
        /// The answer text after the address, without line ends, padding or zero bytes.
        /// </summary>
        public virtual string getValue()
        {
            if (answer.Length <= ADDRESS_LENGTH)
            {
                return "";
            }
            return Encoding.ASCII.GetString(answer, ADDRESS_LENGTH, answer.Length - ADDRESS_LENGTH).Trim('\r', '\n', ' ', '\0');
        }
    }
}
