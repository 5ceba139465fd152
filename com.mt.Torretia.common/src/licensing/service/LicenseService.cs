/*
 * Derives a twenty-character device identifier from a colon-separated hex address and checks
 * license keys against that same address. generateDID hashes the address bytes into a 12-byte
 * block, fills bytes 8 and 9 with random values, sets byte 10 to zero and byte 11 to a CRC-style
 * check byte, then encodes the block as four-character groups. checkLID undoes that encoding and
 * verifies the check byte. It then hashes the complemented device hash again from a second start
 * value, and accepts the key only when the first eight bytes match. Both paths parse the
 * macAddress field on every call, so it must hold a parseable value first.
 */
using com.mt.Torretia.common.licensing.model;
using java.lang;
using java.math;
using java.util;

namespace com.mt.Torretia.common.licensing.service
{
    public class LicenseService
    {
        /// <summary>
        /// Hash start state as eight bytes with index 0 least significant, as read by
        /// intArrayToBigInteger; only reassigned references are used, so these arrays are never
        /// modified.
        /// </summary>
        private static readonly int[] UINT64_DID_START;
        private static readonly int[] UINT64_LID_START;
        private static readonly BigInteger UINT64_DID_PRIME;
        private const int POLINOMIAL = 141;
        private const string ZERO_BYTE_STRING = "00000000";
        private const string FIVE_BYTE_STRING = "00000";
        private const string ID_SEPARATOR = "-";
        private const int ID_LENGTH = 20;
        private const int ID_BYTES_ARRAY_LENGTH = 12;
        private const int ASCII_CODE_4 = 52;
        private const int ASCII_CODE_9 = 57;
        private const int ASCII_CODE_A = 65;
        private string macAddress;

        public virtual string generateDID()
        {
            int[] bytesFromMac = getBytesFromMac();
            int[] hash = computeInt64Hash(LicenseService.UINT64_DID_PRIME, LicenseService.UINT64_DID_START, bytesFromMac);
            // Math.random is below 1.0, so each random byte falls in 0..254.
            hash[8] = (int)(java.lang.Math.random() * 255.0);
            hash[9] = (int)(java.lang.Math.random() * 255.0);
            // Byte 10 carries the license type in keys; checkLID only accepts types above 1, so a
            // device identifier with type 0 can never pass as a valid license.
            hash[10] = 0;
            // The check byte covers bytes 0..10; checkLID recomputes it the same way before doing
            // anything else.
            hash[11] = crc8ccitt(hash, 11);
            return getHumanReadableRepresentation(hash);
        }

        private int[] getBytesFromMac() {
            // Octets are reversed so the last one is hashed first; a non-hex octet makes parseInt
            // throw.
            List asList = Arrays.asList((object[])macAddress.Split(':'));
            Collections.reverse(asList);
            int[] array = new int[asList.size()];
            int n = 0;
            Iterator iterator = asList.iterator();
            while (true) {
                if (!iterator.hasNext()) {
                    break;
                }
                string s = (string)iterator.next();
                array[n] = Integer.parseInt(s, 16);
                ++n;
            }
            return array;
        }

        /// <summary>
        /// Each input byte plus one is widened to eight little-endian bytes, XORed into the state
        /// and multiplied by the prime. Only the low 64 bits are kept. The 8-byte result is copied
        /// into a 12-byte array whose bytes 8..11 are zero. An empty input returns the start value
        /// padded the same way.
        /// </summary>
        private int[] computeInt64Hash(BigInteger prime, int[] array, int[] array2) {
            int[] bigIntegerToIntArray = array;
            int[] array3 = array2;
            int length = array3.Length;
            int i = 0;
            while (i < length) {
                int n = array3[i];
                int[] unsignedToBytes = this.unsignedToBytes(n + 1);
                int[] bytesXor = this.bytesXor(bigIntegerToIntArray, unsignedToBytes);
                BigInteger multiply = prime.multiply(this.intArrayToBigInteger(bytesXor));
                bigIntegerToIntArray = this.bigIntegerToIntArray(multiply);
                ++i;
            }
            int[] array4 = new int[12];
            int j = 0;
            while (j < bigIntegerToIntArray.Length) {
                array4[j] = bigIntegerToIntArray[j];
                ++j;
            }
            return array4;
        }

        private int crc8ccitt(int[] array, int n) {
            int n2 = 0;
            for (int i = 0; i < n; ++i) {
                for (int j = 0; j < 8; ++j) {
                    // Bits are fed most significant first. The register may grow past 8 bits, but
                    // only bit 7 is tested and the result is masked to one byte.
                    int n3 = ((array[i] >> 7 - j & 0x1) == 0x1) ? 1 : 0;
                    int n4 = ((n2 >> 7 & 0x1) == 0x1) ? 1 : 0;
                    n2 <<= 1;
                    if ((n4 ^ n3) != 0x0) {
                        n2 ^= 141;
                    }
                }
            }
            return n2 & 0xFF;
        }

        private string getHumanReadableRepresentation(int[] array) {
            StringBuilder sb = new StringBuilder();
            foreach (int i in array) {
                if (0 != i) {
                    // Each nonzero byte is padded to eight binary digits and then reversed, so bit
                    // 0 comes first; for example 1 becomes "10000000".
                    string s = Integer.toBinaryString(i);
                    sb.append(new StringBuilder(new StringBuilder().append(ZERO_BYTE_STRING).append(s).toString().Substring(s.Length)).reverse().toString());
                }
                else {
                    sb.append(ZERO_BYTE_STRING);
                }
            }
            // Twelve bytes give 96 bits; repeating the first four bits makes 100, which is exactly
            // twenty 5-bit symbols.
            sb.append(sb.toString().Substring(0, 4));
            int n = 141;
            StringBuilder sb2 = new StringBuilder();
            int k = 0;
            int j = 0;
            while (j < sb.length()) {
                string s2 = new StringBuilder(sb.substring(j, j + 5)).reverse().toString();
                int int1 = Integer.parseInt(s2, 2);
                // Each symbol is XORed with the previous encoded symbol, and the first one with
                // 141 masked to 13. getBytesFromHumanReadable reverses this by XORing with the
                // previous raw character value.
                int1 = (int1 ^ n) & 0x1F;
                sb2.append(this.getStringFromByte(int1));
                n = int1;
                ++k;
                // A dash follows characters 4, 8, 12 and 16 but not 20, which gives five groups.
                if (k % 4 == 0 && k < 20) {
                    sb2.append("-");
                }
                j += 5;
            }
            return sb2.toString();
        }

        public virtual License checkLID(string s) {
            License license = new License();
            s = s.Replace("-", "");
            // Any key that fails the pattern, the check byte or the hash comparison is returned as
            // a License on which no setter has been called.
            if (java.util.regex.Pattern.matches("^[4-9A-Z]{20}$", s)) {
                int[] bytesFromHumanReadable = this.getBytesFromHumanReadable(s);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < bytesFromHumanReadable.Length; ++i) {
                    if (0 != bytesFromHumanReadable[i]) {
                        string s2 = Integer.toBinaryString(bytesFromHumanReadable[i]);
                        sb.append(new StringBuilder(new StringBuilder().append(FIVE_BYTE_STRING).append(s2).toString().Substring(s2.Length)).reverse().toString());
                    }
                    else {
                        sb.append(FIVE_BYTE_STRING);
                    }
                }
                int[] array = new int[12];
                for (int j = 0; j < array.Length; ++j) {
                    // Only the first 96 of the 100 bits are read back, so the four repeated bits
                    // are ignored.
                    int int1 = Integer.parseInt(new StringBuilder(sb.substring(j * 8, j * 8 + 8)).reverse().toString(), 2);
                    array[j] = int1;
                }
                if (array[array.Length - 1] == this.crc8ccitt(array, 11)) {
                    int[] bytesFromMac = this.getBytesFromMac();
                    int[] int64Hash = this.computeInt64Hash(LicenseService.UINT64_DID_PRIME, LicenseService.UINT64_DID_START, bytesFromMac);
                    for (int k = 0; k < int64Hash.Length; ++k) {
                        // (x ^ -1) + 256 equals 255 - x, so for example 0 becomes 255. Only bytes
                        // 0..7 of this complement are hashed next.
                        int64Hash[k] = (int64Hash[k] ^ -1) + 256;
                    }
                    int[] int64Hash2 = this.computeInt64Hash(LicenseService.UINT64_DID_PRIME, LicenseService.UINT64_LID_START, Arrays.copyOfRange(int64Hash, 0, 8));
                    if (Arrays.equals(Arrays.copyOfRange(array, 0, 8), Arrays.copyOfRange(int64Hash2, 0, 8))) {
                        license.setType(array[10]);
                        license.setValid(array[10] > 1);
                        license.setKey(s);
                    }
                }
            }
            return license;
        }

        private int[] getBytesFromHumanReadable(string s) {
            int[] array = new int[s.Length];
            int polinomial = 141;
            for (int i = 0; i < s.Length; ++i) {
                char[] array2 = { '\0' };
                s.CopyTo(i, array2, 0, 1);
                int n = array2[0];
                if (n >= 52 && n <= 57) {
                    // Characters '4'..'9' map to 0..5 and 'A'..'Z' to 6..31, the inverse of
                    // getStringFromByte.
                    array[i] = n - 52;
                }
                else {
                    array[i] = n - 65 + 6;
                }
                int n2 = array[i];
                array[i] = ((array[i] ^ polinomial) & 0x1F);
                polinomial = n2;
            }
            return array;
        }

        private string getStringFromByte(int n) {
            string toString;
            // For example, 13 maps to 'H' and 5 maps to '9'.
            if (n >= 6) {
                toString = new string(new char[] { (char)(n + 65 - 6) });
            }
            else {
                toString = new string(new char[] { (char)(n + 52) });
            }
            return toString;
        }

        /// <summary>
        /// The value is split into eight bytes, least significant first; for example 256 gives
        /// [0,1,0,0,0,0,0,0].
        /// </summary>
        private int[] unsignedToBytes(int n) {
            int[] array = new int[8];
            for (int i = 0; i < 8; ++i) {
                array[i] = (n & 0xFF);
                n >>= 8;
            }
            return array;
        }

        private int[] bytesXor(int[] array, int[] array2) {
            // The output is always eight long, so callers pass two 8-byte arrays; a length
            // mismatch returns null.
            if (array.Length != array2.Length) {
                return null;
            }
            int[] array3 = new int[8];
            int length = array.Length;
            for (int i = 0; i < length; ++i) {
                array3[i] = (array[i] ^ array2[i]);
            }
            return array3;
        }

        private BigInteger intArrayToBigInteger(int[] array) {
            BigInteger valueOf = BigInteger.valueOf(0L);
            BigInteger valueOf2 = BigInteger.valueOf(256L);
            // Works from the last element so that index 0 ends up as the least significant byte.
            for (int n = array.Length - 1, i = n; i >= 0; i += -1) {
                valueOf = valueOf.multiply(valueOf2).add(BigInteger.valueOf(array[i]));
            }
            return valueOf;
        }

        private int[] bigIntegerToIntArray(BigInteger bigInteger) {
            int[] array = new int[8];
            BigInteger valueOf = BigInteger.valueOf(256L);
            // Takes the value modulo 2^64 as eight bytes, least significant first.
            for (int i = 0; i < 8; ++i) {
                array[i] = Integer.parseInt(bigInteger.remainder(valueOf).toString());
                bigInteger = bigInteger.divide(valueOf);
            }
            return array;
        }

        /// <summary>
        /// The address is only stored here and is not parsed until a hash is needed.
        /// </summary>
        public LicenseService(string macAddress) {
            this.macAddress = macAddress;
        }

        public virtual string getMacAddress() {
            return this.macAddress;
        }

        public virtual void setMacAddress(string macAddress) {
            this.macAddress = macAddress;
        }

        static LicenseService() {
            UINT64_DID_START = new int[] { 90, 147, 188, 171, 27, 168, 92, 50 };
            UINT64_LID_START = new int[] { 12, 193, 22, 182, 74, 44, 250, 135 };
            UINT64_DID_PRIME = new BigInteger("11400714819323198483");
        }
    }
}
