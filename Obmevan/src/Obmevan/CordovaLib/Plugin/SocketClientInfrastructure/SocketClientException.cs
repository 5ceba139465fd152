/*
 * Error payload with a message and a code, serialized by DataContract as required message and code
 * members. It is a plain data object and does not derive from Exception.
 */
using System.Runtime.Serialization;

namespace Obmevan.CordovaLib.Plugin.SocketClientInfrastructure
{
    [DataContract]
    public class SocketClientException
    {
        public SocketClientException(string message, SocketClientExceptionType code)
        {
            Message = message;
            Code = code;
        }

        [DataMember(IsRequired = true, Name = "message")]
        public string Message { get; set; }

        [DataMember(IsRequired = true, Name = "code")]
        public SocketClientExceptionType Code { get; set; }
    }
}
