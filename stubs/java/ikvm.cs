// Stand-in for the IKVM runtime pieces the converted code names: class literals, exception mapping,
// and IKVM's metadata attributes (kept in the sources; here plain attribute classes).
namespace ikvm.@internal
{
    public static class ClassLiteral<T>
    {
        public static java.lang.Class Value => java.lang.Class.of(typeof(T));
    }
}

namespace ikvm.runtime
{
    public static class Util
    {
        public static java.lang.Class getClassFromTypeHandle(global::System.RuntimeTypeHandle handle) =>
            java.lang.Class.of(global::System.Type.GetTypeFromHandle(handle));
    }
}

namespace IKVM.Runtime
{
    public static class ByteCodeHelper
    {
        public enum MapFlags { None = 0, NoRemapping = 1, Unused = 2 }

        /// <summary>Maps a caught .NET exception to the Java type T: Java exceptions pass as they are, other
        /// .NET exceptions become Java ones (as IKVM does), or null when it is not a T.</summary>
        public static T MapException<T>(global::System.Exception e, MapFlags flags) where T : global::System.Exception
        {
            if (e is T t) return t;
            if (e is java.lang.Throwable) return null;
            java.lang.Throwable mapped;
            switch (e)
            {
                case global::System.OutOfMemoryException _: mapped = new java.lang.OutOfMemoryError(e.Message); break;
                case global::System.NullReferenceException _: mapped = new java.lang.NullPointerException(e.Message); break;
                case global::System.IndexOutOfRangeException _: mapped = new java.lang.ArrayIndexOutOfBoundsException(e.Message); break;
                case global::System.Threading.ThreadInterruptedException _: mapped = new java.lang.InterruptedException(e.Message); break;
                case global::System.IO.IOException _:
                case global::System.Net.Sockets.SocketException _:
                case global::System.ObjectDisposedException _: mapped = new java.io.IOException(e.Message, e); break;
                default: mapped = new java.lang.RuntimeException(e.Message, e); break;
            }
            return mapped as T;
        }
    }
}

namespace IKVM.Attributes
{
    using System;

    [Flags]
    public enum Modifiers : ushort
    {
        Public = 0x0001, Private = 0x0002, Protected = 0x0004, Static = 0x0008, Final = 0x0010,
        Synchronized = 0x0020, Volatile = 0x0040, Transient = 0x0080, Native = 0x0100, Interface = 0x0200,
        Abstract = 0x0400, Strictfp = 0x0800, Synthetic = 0x1000, Annotation = 0x2000, Enum = 0x4000
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SignatureAttribute : Attribute { public SignatureAttribute(string signature) { Signature = signature; } public string Signature { get; } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class LineNumberTableAttribute : Attribute
    {
        /// <summary>
        /// Both constructors drop their argument, unlike IKVM's attribute, which keeps the line
        /// number table.
        /// </summary>
        public LineNumberTableAttribute(byte[] table) { }
        public LineNumberTableAttribute(ushort line) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ModifiersAttribute : Attribute { public ModifiersAttribute(Modifiers modifiers) { Modifiers = modifiers; } public Modifiers Modifiers { get; } }

    /// <summary>
    /// This constructor keeps neither the inner class name nor the modifiers, unlike IKVM's
    /// attribute, which stores both.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class InnerClassAttribute : Attribute { public InnerClassAttribute(string innerClassName, Modifiers modifiers) { } }
}
