/*
 * Defines ten socket error kinds as singleton instances of a Java-style enum, each carrying a
 * name, an ordinal and a numeric code. The static constructor creates each instance once and
 * records all of them in a fixed-order array. values() returns a clone of that array, so a caller
 * that writes into the result cannot change the shared list. valueOf resolves a name through
 * java.lang.Enum's lookup, and the PascalCase properties return the same instances as the
 * lowercase fields.
 */
namespace com.mt.Torretia.common.socket;

using System;

[Serializable]
public sealed class ErrorCodes : java.lang.Enum
{
    internal static ErrorCodes unknownException;

    internal static ErrorCodes expectedHost;

    internal static ErrorCodes socketDoesNotExist;

    internal static ErrorCodes expectedNotEmptyArgument;

    internal static ErrorCodes responseUnavailable;

    internal static ErrorCodes responseEmpty;

    internal static ErrorCodes responseInvalid;

    internal static ErrorCodes responseTimeoutElapsed;

    internal static ErrorCodes deviceUnavailable;

    internal static ErrorCodes socketException;

    private int code;

    private static ErrorCodes[] allValues;

    /// <summary>
    /// str is the constant name and i its ordinal, both handed to java.lang.Enum; code is a
    /// separate value read back by getCode, which equals the ordinal for every constant here, e.g.
    /// ResponseInvalid has ordinal 6 and code 6.
    /// </summary>
    private ErrorCodes(string str, int i, int code)
        : base(str, i)
    {
        this.code = code;
    }

    public static ErrorCodes[] values()
    {
        return (ErrorCodes[])allValues.Clone();
    }

    public static ErrorCodes valueOf(string name)
    {
        // The name must match the string passed in the static constructor, e.g. "ResponseEmpty"
        // and not the field name "responseEmpty"; java.lang.Enum.valueOf throws
        // IllegalArgumentException for a name it does not know.
        return (ErrorCodes)(object)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<ErrorCodes>.Value, name);
    }

    public int getCode()
    {
        return code;
    }

    static ErrorCodes()
    {
        unknownException = new ErrorCodes("UnknownException", 0, 0);
        expectedHost = new ErrorCodes("ExpectedHost", 1, 1);
        socketDoesNotExist = new ErrorCodes("SocketDoesNotExist", 2, 2);
        expectedNotEmptyArgument = new ErrorCodes("ExpectedNotEmptyArgument", 3, 3);
        responseUnavailable = new ErrorCodes("ResponseUnavailable", 4, 4);
        responseEmpty = new ErrorCodes("ResponseEmpty", 5, 5);
        responseInvalid = new ErrorCodes("ResponseInvalid", 6, 6);
        responseTimeoutElapsed = new ErrorCodes("ResponseTimeoutElapsed", 7, 7);
        deviceUnavailable = new ErrorCodes("DeviceUnavailable", 8, 8);
        socketException = new ErrorCodes("SocketException", 9, 9);
        // The array order follows the ordinals 0 to 9, so values()[i] is the constant with ordinal
        // i.
        allValues = new ErrorCodes[10]
        {
            unknownException,
            expectedHost,
            socketDoesNotExist,
            expectedNotEmptyArgument,
            responseUnavailable,
            responseEmpty,
            responseInvalid,
            responseTimeoutElapsed,
            deviceUnavailable,
            socketException
        };
    }

    public static ErrorCodes UnknownException => unknownException;

    public static ErrorCodes ExpectedHost => expectedHost;

    public static ErrorCodes SocketDoesNotExist => socketDoesNotExist;

    public static ErrorCodes ExpectedNotEmptyArgument => expectedNotEmptyArgument;

    public static ErrorCodes ResponseUnavailable => responseUnavailable;

    public static ErrorCodes ResponseEmpty => responseEmpty;

    public static ErrorCodes ResponseInvalid => responseInvalid;

    public static ErrorCodes ResponseTimeoutElapsed => responseTimeoutElapsed;

    public static ErrorCodes DeviceUnavailable => deviceUnavailable;

    public static ErrorCodes SocketException => socketException;

    /// <summary>
    /// The members have no explicit values, so they count up from 0 in listed order and match the
    /// ordinals; reordering either list breaks that match.
    /// </summary>
    [Serializable]
    public enum __Enum : int
    {
        UnknownException,
        ExpectedHost,
        SocketDoesNotExist,
        ExpectedNotEmptyArgument,
        ResponseUnavailable,
        ResponseEmpty,
        ResponseInvalid,
        ResponseTimeoutElapsed,
        DeviceUnavailable,
        SocketException
    }
}
