/*
 * Computes an IPv4 broadcast address from a dotted address and a dotted mask: both are split into
 * numbers, each of the first four address octets is ORed with the inverted mask octet, and the
 * result is joined back with dots.
 */
using System;
namespace com.mt.Torretia.common.broadcasting
{
    public class BroadcastAddress : global::java.lang.Object
    {
        private const global::System.String SEPARATOR = ".";
        /// <summary>
        /// The split argument is a regular expression, so the dot must be escaped; an unescaped one
        /// would match every character and yield no parts.
        /// </summary>
        private const global::System.String MODIFIED_SEPARATOR = "\\.";

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int[] stringToIntegers(global::System.String value)
        {
            global::System.String[] strings = global::java.lang.String.instancehelper_split(value, MODIFIED_SEPARATOR);
            int[] ints = new int[strings.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                // Throws NumberFormatException on any part that is not a decimal integer, e.g. an
                // empty part from two dots in a row.
                ints[i] = global::java.lang.Integer.parseInt(strings[i]);
            }

            return ints;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static global::System.String arrayToString(int[] a, global::System.String separator)
        {
            global::java.lang.StringBuilder stringBuilder = new global::java.lang.StringBuilder();

            // An empty array gives an empty string; otherwise the separator goes only between
            // elements.
            if (a.Length > 0)
            {
                stringBuilder.append(a[0]);
                for (int i = 1; i < a.Length; i++)
                {
                    stringBuilder = stringBuilder.append(separator).append(a[i]);
                }
            }

            return stringBuilder.toString();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BroadcastAddress()
        {
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::System.String getBroadcastAddress(global::System.String ip, global::System.String mask)
        {
            int[] broadcastAddress = new int[4];
            int[] ipInts = stringToIntegers(ip);
            int[] maskInts = stringToIntegers(mask);
            for (int i = 0; i < 4; i++)
            {
                // ^ binds tighter than |, so the mask octet is inverted within 0..255 before the
                // OR.
                broadcastAddress[i] = ipInts[i] | maskInts[i] ^ 255;
            }

            return arrayToString(broadcastAddress, SEPARATOR);
        }
    }
}
