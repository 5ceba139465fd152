/*
 * Names two character encodings as strings for APIs taking charset names.
 */
using System;
namespace com.mt.Torretia.common
{
    public class EncodingConstants : global::java.lang.Object
    {
        public const string ASCII = "US-ASCII";
        public const string WINDOWS_1252 = "Windows-1252";
    }
}
