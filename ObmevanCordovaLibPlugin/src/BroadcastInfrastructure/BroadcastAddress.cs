/*
 * Computes an IPv4 broadcast address by setting every host bit of the address, as the mask defines
 * them, to one. Both inputs are dotted decimal strings, and the literal text "null" selects a
 * default mask or address.
 */
using System;
using System.Linq;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
    public class BroadcastAddress
    {
        private const string Separator = ".";

        private const string  ModifiedSeparator = ".";

        public static string GetBroadcastAddress(string ip, string mask)
        {
            if (mask == "null")
            {
                mask = "255.255.255.0";
            }

            if (ip == "null")
            {
                ip = "127.0.0.1";
            }

            int[] invertedMaskBits = new int[4];

            int[] ipAddressBits = StringToIntegers(ip);
            int[] subnetMaskBits = StringToIntegers(mask);

            for (int i = 0; i < 4; i++)
            {
                invertedMaskBits[i] = (ipAddressBits[i] | (subnetMaskBits[i] ^ 255));
            }

            return ArrayToString(invertedMaskBits, ModifiedSeparator);
        } 

        /// <summary>
        /// int.Parse throws on a field that is not a number.
        /// </summary>
        private static int[] StringToIntegers(string value)
        {
            string[] fields = value.Split(new string[] { Separator }, StringSplitOptions.None);
            var list = new int[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                list[i] = int.Parse(fields[i]);
            }
            return list;
        }

        private static string ArrayToString(int[] a, string separator)
        {
            return string.Join(separator, a);
        }
    }
}
