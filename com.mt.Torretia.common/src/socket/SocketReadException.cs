/*
 * Exception for a failed socket read that stores its own message text and an ErrorCodes value for
 * callers to branch on.
 */
namespace com.mt.Torretia.common.socket;

using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class SocketReadException : java.lang.Exception
{
    private string message;

    private ErrorCodes code;

    public SocketReadException(string message, ErrorCodes code)
        : base()
    {
        this.message = message;
        this.code = code;
    }

    /// <summary>
    /// Returns the stored text, because the base constructor is called without a message.
    /// </summary>
    public override string getMessage()
    {
        return message;
    }

    public ErrorCodes getCode()
    {
        return code;
    }

    protected SocketReadException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
