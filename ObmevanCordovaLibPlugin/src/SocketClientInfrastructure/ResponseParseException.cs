/*
 * An exception that carries a SocketClientExceptionType code alongside its message for failed
 * response reads.
 */
using System;

namespace Obmevan.CordovaLib.Plugin.SocketClientInfrastructure
{
    public class ResponseParseException : Exception
    {
        public ResponseParseException(string message, SocketClientExceptionType code) : base(message)
        {
            this.Code = code;
        }

        public SocketClientExceptionType Code { get; set; }
    }
}
