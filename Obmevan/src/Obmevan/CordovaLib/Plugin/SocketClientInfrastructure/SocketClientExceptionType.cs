/*
 * Error codes for the socket client; each EnumMember value is the member's number as text, so
 * DataContract serialization writes that text instead of the member name, e.g.
 * ResponseTimeoutElapsed becomes 7.
 */
using System.Runtime.Serialization;

namespace Obmevan.CordovaLib.Plugin.SocketClientInfrastructure
{
    [DataContract]
    public enum SocketClientExceptionType
    {
        [EnumMember(Value = "0")]
        Unknown = 0,
        [EnumMember(Value = "1")]
        ExpectedHost = 1,
        [EnumMember(Value = "2")]
        SocketDoesNotExist = 2,
        [EnumMember(Value = "3")]
        ExpectedEmptyArgument = 3,
        [EnumMember(Value = "4")]
        ResponseUnavailable = 4,
        [EnumMember(Value = "5")]
        ResponseEmpty = 5,
        [EnumMember(Value = "6")]
        ResponseInvalid = 6,
        [EnumMember(Value = "7")]
        ResponseTimeoutElapsed = 7,
        [EnumMember(Value = "8")]
        DeviceUnavailable = 8,
        [EnumMember(Value = "9")]
        SocketException = 9
    }
}
