// Stand-in for IKVM's java.lang (the Java class library on .NET): only the members the converted
// code calls, doing the work on .NET with the Java behaviour the callers rely on.
using System.Runtime.Serialization;
using SysText = System.Text;
using Threading = System.Threading;

namespace java.lang
{
    public class Object
    {
        public virtual string toString() => GetType().FullName + "@" + GetHashCode().ToString("x");
        public override string ToString() => toString();
        public virtual bool equals(object o) => ReferenceEquals(this, o);
        public virtual int hashCode() => base.GetHashCode();
        public override bool Equals(object o) => equals(o);
        public override int GetHashCode() => hashCode();

        public static bool instancehelper_equals(object self, object o) => self.Equals(o);

        // Object.wait()/notify(): the caller holds the monitor (Monitor.Enter), as Java requires.
        public static void instancehelper_wait(object o)
        {
            Thread.checkInterrupted();
            // Monitor.Wait throws .NET SynchronizationLockException when the caller does not hold
            // the monitor, where Java's wait() throws IllegalMonitorStateException.
            try { Threading.Monitor.Wait(o); }
            catch (Threading.ThreadInterruptedException) { Thread.clearFlag(); throw new InterruptedException(); }
            finally { Thread.currentThread().waiting = false; }
        }
        public static void instancehelper_notify(object o) => Threading.Monitor.Pulse(o);
        public static void instancehelper_notifyAll(object o) => Threading.Monitor.PulseAll(o);
    }

    public interface Runnable { void run(); }

    /// <summary>java.lang.Class: the .NET type behind a class literal.</summary>
    public sealed class Class : Object
    {
        internal readonly global::System.Type type;
        private Class(global::System.Type t) { type = t; }
        public static Class of(global::System.Type t) => t == null ? null : new Class(t);
        public global::System.Type Type => type;
        /// <summary>
        /// .NET FullName joins nested types with '+' where Java's getName() uses '$', and array and
        /// generic type names differ from Java's as well.
        /// </summary>
        public string getName() => type.FullName;
        public override bool equals(object o) => o is Class c && c.type == type;
        public override int hashCode() => type.GetHashCode();
    }

    /// <summary>IKVM maps java.lang.CharSequence to a struct that holds a string (or other char sequence).</summary>
    public struct CharSequence
    {
        private object value;
        public static CharSequence Cast(object o) => new CharSequence { value = o };
        public static implicit operator CharSequence(string s) => new CharSequence { value = s };
        public override string ToString() => value?.ToString();
    }

    /// <summary>Static helpers IKVM gives System.String for the java.lang.String methods.</summary>
    public static class String
    {
        public static byte[] instancehelper_getBytes(string s, string charset)
        {
            SysText.Encoding enc;
            try { enc = SysText.Encoding.GetEncoding(charset); }
            catch (global::System.ArgumentException) { throw new java.io.UnsupportedEncodingException(charset); }
            return enc.GetBytes(s);
        }

        /// <summary>Java split: regex, trailing empty strings removed.</summary>
        public static string[] instancehelper_split(string s, string regex)
        {
            // Regex.Split uses the .NET regex dialect and puts the text of capturing groups into
            // the result, which Java's split does not do. A zero-width match at the start still
            // yields a leading empty string here: splitting "abc" on "" gives "", "a", "b", "c",
            // while Java 8+ gives only "a", "b", "c".
            string[] parts = global::System.Text.RegularExpressions.Regex.Split(s, regex);
            // A zero-width match at the start gives no leading empty string in Java 8+.
            int n = parts.Length;
            while (n > 0 && parts[n - 1].Length == 0) n--;
            if (n == 0) return s.Length == 0 ? new[] { "" } : new string[0];
            var r = new string[n];
            global::System.Array.Copy(parts, r, n);
            return r;
        }

        public static bool instancehelper_startsWith(string s, string prefix) => s.StartsWith(prefix, global::System.StringComparison.Ordinal);
        public static bool instancehelper_equals(string s, object o) => o is string t && string.Equals(s, t, global::System.StringComparison.Ordinal);
        public static bool instancehelper_contains(string s, CharSequence cs) => s.IndexOf(cs.ToString(), global::System.StringComparison.Ordinal) >= 0;
        public static bool instancehelper_isEmpty(string s) => s.Length == 0;
        public static int instancehelper_lastIndexOf(string s, string t) => s.LastIndexOf(t, global::System.StringComparison.Ordinal);
        public static int instancehelper_indexOf(string s, string t, int from)
        {
            if (from < 0) from = 0;
            // Java's indexOf returns the string's length for an empty t when from is at or past
            // the end; this returns -1 once from exceeds the length.
            if (from > s.Length) return -1;
            return s.IndexOf(t, from, global::System.StringComparison.Ordinal);
        }
        public static string instancehelper_substring(string s, int begin, int end)
        {
            if (begin < 0 || end > s.Length || begin > end) throw new StringIndexOutOfBoundsException(begin + "," + end);
            return s.Substring(begin, end - begin);
        }

        /// <summary>java.lang.String.format with the Java conversions the code uses (%s %d %x %X %f %c %b %% %n, flags and width).</summary>
        public static string format(string fmt, params object[] args)
        {
            var sb = new SysText.StringBuilder();
            int argIndex = 0;
            // Conversions outside this set (for example %e, %o or %h) do not match, so they stay
            // as literal text and use no argument, whereas Java formats them. The ',', '+', ' ',
            // '(' and '#' flags are parsed but never applied, so "%,d" gets no grouping separators
            // and "%+d" gets no sign.
            var rx = new global::System.Text.RegularExpressions.Regex(@"%(\d+\$)?([-#+ 0,(]*)(\d+)?(\.\d+)?([sSdxXfcbBn%])");
            int pos = 0;
            foreach (global::System.Text.RegularExpressions.Match m in rx.Matches(fmt))
            {
                sb.Append(fmt, pos, m.Index - pos);
                pos = m.Index + m.Length;
                char conv = m.Groups[5].Value[0];
                if (conv == '%') { sb.Append('%'); continue; }
                // Java's %n writes the platform line separator, and this always writes a single
                // '\n'.
                if (conv == 'n') { sb.Append('\n'); continue; }
                object arg;
                if (m.Groups[1].Success) arg = args[int.Parse(m.Groups[1].Value.TrimEnd('$')) - 1];
                else
                {
                    if (argIndex >= args.Length) throw new IllegalArgumentException("Format specifier '" + m.Value + "'");
                    arg = args[argIndex++];
                }
                string flags = m.Groups[2].Value;
                int width = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
                int prec = m.Groups[4].Success ? int.Parse(m.Groups[4].Value.Substring(1)) : -1;
                string text;
                // Numbers are formatted with the invariant culture, while Java's format uses the
                // default locale, so its decimal separator can differ.
                var inv = global::System.Globalization.CultureInfo.InvariantCulture;
                switch (conv)
                {
                    // Java's %d accepts a BigInteger. The java.math.BigInteger here is not
                    // IConvertible, so Convert.ToInt64 throws InvalidCastException.
                    case 'd': text = global::System.Convert.ToInt64(Unbox(arg), inv).ToString(inv); break;
                    case 'x':
                    case 'X':
                        {
                            object v = Unbox(arg);
                            string h = v is sbyte sb8 ? ((byte)sb8).ToString("x") : v is byte b8 ? b8.ToString("x")
                                : v is short s16 ? ((ushort)s16).ToString("x") : v is int i32 ? i32.ToString("x")
                                : global::System.Convert.ToInt64(v, inv).ToString("x");
                            text = conv == 'X' ? h.ToUpperInvariant() : h;
                            break;
                        }
                    case 'f': text = global::System.Convert.ToDouble(Unbox(arg), inv).ToString("F" + (prec < 0 ? 6 : prec), inv); break;
                    case 'c': text = global::System.Convert.ToChar(Unbox(arg)).ToString(); break;
                    case 'b':
                    case 'B': text = arg == null ? "false" : arg is bool bb ? (bb ? "true" : "false") : arg is Boolean jb ? (jb.booleanValue() ? "true" : "false") : "true"; break;
                    default:
                        text = arg == null ? "null" : arg is bool b2 ? (b2 ? "true" : "false") : arg.ToString();
                        if (prec >= 0 && text.Length > prec) text = text.Substring(0, prec);
                        if (conv == 'S') text = text.ToUpperInvariant();
                        break;
                }
                if (text.Length < width)
                {
                    if (flags.Contains("-")) text = text.PadRight(width);
                    else if (flags.Contains("0") && conv != 's' && conv != 'S')
                    {
                        bool neg = text.StartsWith("-");
                        text = (neg ? "-" : "") + text.Substring(neg ? 1 : 0).PadLeft(width - (neg ? 1 : 0), '0');
                    }
                    else text = text.PadLeft(width);
                }
                sb.Append(text);
            }
            sb.Append(fmt, pos, fmt.Length - pos);
            return sb.ToString();
        }

        private static object Unbox(object o)
        {
            switch (o)
            {
                case Integer i: return i.intValue();
                case Long l: return l.longValue();
                case Byte b: return b.byteValue();
                default: return o;
            }
        }
    }

    public sealed class Integer : Object
    {
        private readonly int value;
        public Integer(int v) { value = v; }
        /// <summary>
        /// Java's Integer.valueOf returns the same cached object for values from -128 to 127, so ==
        /// holds between two such results. Here every call creates a new object.
        /// </summary>
        public static Integer valueOf(int v) => new Integer(v);
        public int intValue() => value;
        public static int parseInt(string s) => parseInt(s, 10);
        public static int parseInt(string s, int radix)
        {
            long v = Long.parse(s, radix);
            if (v < int.MinValue || v > int.MaxValue) throw new NumberFormatException("For input string: \"" + s + "\"");
            return (int)v;
        }
        public static string toBinaryString(int i) => global::System.Convert.ToString(i, 2);
        public override string toString() => value.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
        public override bool equals(object o) => o is Integer i && i.value == value;
        public override int hashCode() => value;
    }

    public sealed class Long : Object
    {
        private readonly long value;
        public Long(long v) { value = v; }
        public static Long valueOf(long v) => new Long(v);
        public long longValue() => value;
        public static long parseLong(string s) => parse(s, 10);

        internal static long parse(string s, int radix)
        {
            if (s == null || s.Length == 0) throw new NumberFormatException(s == null ? "null" : "For input string: \"\"");
            int i = 0;
            bool neg = false;
            if (s[0] == '-' || s[0] == '+') { neg = s[0] == '-'; i = 1; if (s.Length == 1) throw new NumberFormatException("For input string: \"" + s + "\""); }
            global::System.Numerics.BigInteger v = 0;
            for (; i < s.Length; i++)
            {
                int d = Digit(s[i]);
                if (d < 0 || d >= radix) throw new NumberFormatException("For input string: \"" + s + "\"");
                v = v * radix + d;
                if (v > (global::System.Numerics.BigInteger)long.MaxValue + 1) throw new NumberFormatException("For input string: \"" + s + "\"");
            }
            if (neg) v = -v;
            if (v > long.MaxValue) throw new NumberFormatException("For input string: \"" + s + "\"");
            return (long)v;
        }
        private static int Digit(char c) => c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'z' ? c - 'a' + 10 : c >= 'A' && c <= 'Z' ? c - 'A' + 10 : -1;

        public override string toString() => value.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
        public override bool equals(object o) => o is Long l && l.value == value;
        public override int hashCode() => (int)(value ^ (value >> 32));
    }

    public sealed class Byte : Object
    {
        private readonly byte value;
        private Byte(byte v) { value = v; }
        public static Byte valueOf(byte v) => new Byte(v);
        public byte byteValue() => value;
        public override string toString() => ((sbyte)value).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
        public override bool equals(object o) => o is Byte b && b.value == value;
        /// <summary>
        /// Java's Byte.hashCode is the signed value, for example -1 for 0xFF, while this returns 0
        /// to 255.
        /// </summary>
        public override int hashCode() => value;
    }

    public sealed class Boolean : Object
    {
        private readonly bool value;
        private Boolean(bool v) { value = v; }
        public static readonly Boolean TRUE = new Boolean(true);
        public static readonly Boolean FALSE = new Boolean(false);
        public static Boolean valueOf(bool v) => v ? TRUE : FALSE;
        public bool booleanValue() => value;
        public override string toString() => value ? "true" : "false";
        public override bool equals(object o) => o is Boolean b && b.value == value;
        public override int hashCode() => value ? 1231 : 1237;
    }

    public static class Math
    {
        private static readonly global::System.Random rnd = new global::System.Random();
        public static int min(int a, int b) => a < b ? a : b;
        public static int max(int a, int b) => a > b ? a : b;
        /// <summary>Java Math.round(float): floor(x + 0.5), so halves go up (not banker's rounding).</summary>
        public static int round(float f)
        {
            if (float.IsNaN(f)) return 0;
            double r = global::System.Math.Floor((double)f + 0.5);
            if (r >= int.MaxValue) return int.MaxValue;
            if (r <= int.MinValue) return int.MinValue;
            return (int)r;
        }
        public static long round(double d)
        {
            if (double.IsNaN(d)) return 0;
            // Adding 0.5 in double can round the sum up: 0.49999999999999994 gives 1 here, while
            // Java 7+ returns 0.
            double r = global::System.Math.Floor(d + 0.5);
            if (r >= long.MaxValue) return long.MaxValue;
            if (r <= long.MinValue) return long.MinValue;
            return (long)r;
        }
        public static double random() { lock (rnd) return rnd.NextDouble(); }
    }

    public static class System
    {
        private static readonly global::System.DateTime epoch = new global::System.DateTime(1970, 1, 1, 0, 0, 0, global::System.DateTimeKind.Utc);
        public static long currentTimeMillis() => (long)(global::System.DateTime.UtcNow - epoch).TotalMilliseconds;
        public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
        {
            var s = (global::System.Array)src; var d = (global::System.Array)dest;
            if (srcPos < 0 || destPos < 0 || length < 0 || srcPos + length > s.Length || destPos + length > d.Length)
                throw new ArrayIndexOutOfBoundsException("arraycopy: last source index " + (srcPos + length) + " out of bounds");
            // Array.Copy silently widens primitives, for example copying an int[] into a long[],
            // and throws ArrayTypeMismatchException for other mismatches. Java throws
            // ArrayStoreException whenever the element types differ.
            global::System.Array.Copy(s, srcPos, d, destPos, length);
        }
        public static readonly java.io.PrintStream @out = new java.io.PrintStream(global::System.Console.Out);
        public static readonly java.io.PrintStream err = new java.io.PrintStream(global::System.Console.Error);
    }

    public sealed class StringBuilder : Object
    {
        private readonly SysText.StringBuilder sb;
        public StringBuilder() { sb = new SysText.StringBuilder(); }
        public StringBuilder(string s) { sb = new SysText.StringBuilder(s); }
        public StringBuilder append(string s) { sb.Append(s ?? "null"); return this; }
        public StringBuilder append(int i) { sb.Append(i.ToString(global::System.Globalization.CultureInfo.InvariantCulture)); return this; }
        public StringBuilder append(long l) { sb.Append(l.ToString(global::System.Globalization.CultureInfo.InvariantCulture)); return this; }
        /// <summary>
        /// The float is widened to double first, so 0.1f appends "0.10000000149011612" where Java
        /// appends "0.1".
        /// </summary>
        public StringBuilder append(float f) { sb.Append(JavaFloat(f)); return this; }
        public StringBuilder append(double d) { sb.Append(JavaFloat(d)); return this; }
        public StringBuilder append(char c) { sb.Append(c); return this; }
        public StringBuilder append(bool b) { sb.Append(b ? "true" : "false"); return this; }
        public StringBuilder append(object o) { sb.Append(o == null ? "null" : o is bool b ? (b ? "true" : "false") : o.ToString()); return this; }
        public StringBuilder reverse()
        {
            // Char-by-char reversal splits surrogate pairs, which Java's reverse keeps in order.
            var a = sb.ToString().ToCharArray();
            global::System.Array.Reverse(a);
            sb.Clear().Append(a);
            return this;
        }
        public string substring(int start, int end)
        {
            if (start < 0 || end > sb.Length || start > end) throw new StringIndexOutOfBoundsException("start " + start + ", end " + end + ", length " + sb.Length);
            return sb.ToString(start, end - start);
        }
        public int length() => sb.Length;
        public override string toString() => sb.ToString();

        internal static string JavaFloat(double d)
        {
            if (double.IsNaN(d)) return "NaN";
            if (double.IsInfinity(d)) return d > 0 ? "Infinity" : "-Infinity";
            // "R" gives "1E+16" and plain digits for 1e10 (which becomes "10000000000.0"), while
            // Java writes "1.0E16" and "1.0E10".
            string s = d.ToString("R", global::System.Globalization.CultureInfo.InvariantCulture);
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0) s += ".0";
            return s;
        }
    }

    [global::System.Serializable]
    public abstract class Enum : Object
    {
        private readonly string _name;
        private readonly int _ordinal;
        protected Enum(string name, int ordinal) { _name = name; _ordinal = ordinal; }
        public string name() => _name;
        public int ordinal() => _ordinal;
        public override string toString() => _name;
        public sealed override bool equals(object o) => ReferenceEquals(this, o);
        public sealed override int hashCode() => base.hashCode();

        /// <summary>The constant of the enum class whose name() is name; IllegalArgumentException if none.</summary>
        public static Enum valueOf(Class cls, string name)
        {
            if (name == null) throw new NullPointerException("Name is null");
            var flags = global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic;
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(cls.type.TypeHandle);
            foreach (var f in cls.type.GetFields(flags))
                if (f.GetValue(null) is Enum e && e.GetType() == cls.type && e._name == name) return e;
            throw new IllegalArgumentException("No enum constant " + cls.getName() + "." + name);
        }
    }

    /// <summary>java.lang.Throwable: a .NET exception with Java's accessors.</summary>
    [global::System.Serializable]
    public class Throwable : global::System.Exception
    {
        private readonly string detail;
        public Throwable() : base() { }
        public Throwable(string message) : base(message) { detail = message; }
        public Throwable(string message, global::System.Exception cause) : base(message, cause) { detail = message; }
        protected Throwable(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public virtual string getMessage() => detail;
        public override string Message => getMessage() ?? GetType().FullName;
        public virtual string getLocalizedMessage() => getMessage();
        public virtual global::System.Exception getCause() => InnerException;
        /// <summary>
        /// Java also prints the "Caused by:" chain of causes. This prints only this exception's
        /// trace, and StackTrace is null if the exception was never thrown.
        /// </summary>
        public virtual void printStackTrace() => global::System.Console.Error.WriteLine(toString() + global::System.Environment.NewLine + StackTrace);
        public virtual string toString() { string m = getLocalizedMessage(); return m != null ? GetType().FullName + ": " + m : GetType().FullName; }
        public override string ToString() => toString();

        public static string instancehelper_getMessage(global::System.Exception e) => e is Throwable t ? t.getMessage() : e.Message;
        public static void instancehelper_printStackTrace(global::System.Exception e)
        {
            if (e is Throwable t) t.printStackTrace(); else global::System.Console.Error.WriteLine(e.ToString());
        }
    }

    [global::System.Serializable]
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, global::System.Exception cause) : base(message, cause) { }
        protected Exception(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    [global::System.Serializable]
    public class Error : Throwable
    {
        public Error() { }
        public Error(string message) : base(message) { }
    }
    [global::System.Serializable] public class OutOfMemoryError : Error { public OutOfMemoryError() { } public OutOfMemoryError(string m) : base(m) { } }
    [global::System.Serializable]
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, global::System.Exception cause) : base(message, cause) { }
    }
    [global::System.Serializable] public class IllegalArgumentException : RuntimeException { public IllegalArgumentException() { } public IllegalArgumentException(string m) : base(m) { } }
    [global::System.Serializable] public class IllegalStateException : RuntimeException { public IllegalStateException() { } public IllegalStateException(string m) : base(m) { } }
    [global::System.Serializable] public class NumberFormatException : IllegalArgumentException { public NumberFormatException(string m) : base(m) { } }
    [global::System.Serializable] public class NullPointerException : RuntimeException { public NullPointerException() { } public NullPointerException(string m) : base(m) { } }
    [global::System.Serializable] public class IndexOutOfBoundsException : RuntimeException { public IndexOutOfBoundsException(string m) : base(m) { } }
    [global::System.Serializable] public class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException { public ArrayIndexOutOfBoundsException(string m) : base(m) { } }
    [global::System.Serializable] public class StringIndexOutOfBoundsException : IndexOutOfBoundsException { public StringIndexOutOfBoundsException(string m) : base(m) { } }
    [global::System.Serializable] public class UnsupportedOperationException : RuntimeException { public UnsupportedOperationException() { } public UnsupportedOperationException(string m) : base(m) { } }
    [global::System.Serializable] public class InterruptedException : Exception { public InterruptedException() { } public InterruptedException(string m) : base(m) { } }

    /// <summary>java.lang.Thread on a .NET thread, with Java's interrupt flag: interrupt() sets it and wakes a
    /// sleep()/wait() with InterruptedException (which clears it); isInterrupted() reads it.</summary>
    public class Thread : Object, Runnable
    {
        [global::System.ThreadStatic] private static Thread current;
        private readonly Runnable target;
        private global::System.Threading.Thread thread;
        private volatile bool interrupted;
        private readonly object sleepLock = new object();

        public Thread() { }
        public Thread(Runnable target) { this.target = target; }

        public virtual void run() { target?.run(); }

        public virtual void start()
        {
            // Java throws IllegalThreadStateException, a subclass of IllegalArgumentException, so
            // callers catching that type miss this exception.
            if (thread != null) throw new IllegalStateException("Thread already started");
            thread = new global::System.Threading.Thread(() =>
            {
                current = this;
                try { run(); }
                catch (global::System.Exception e) { global::System.Console.Error.WriteLine("Exception in thread: " + e); }
            });
            // A background thread does not keep the process alive. Java threads are non-daemon by
            // default and keep the JVM running.
            thread.IsBackground = true;
            thread.Start();
        }

        public virtual void interrupt()
        {
            interrupted = true;
            lock (sleepLock) global::System.Threading.Monitor.PulseAll(sleepLock);
            // A thread blocked in Object.wait() is woken by the .NET interrupt.
            if (thread != null && thread != global::System.Threading.Thread.CurrentThread && (thread.ThreadState & global::System.Threading.ThreadState.WaitSleepJoin) != 0 && waiting)
                thread.Interrupt();
        }
        internal volatile bool waiting;

        public virtual bool isInterrupted() => interrupted;
        public virtual bool isAlive() => thread != null && thread.IsAlive;
        /// <summary>
        /// Join ignores the Java interrupt flag and keeps blocking, where Java's join() throws
        /// InterruptedException.
        /// </summary>
        public virtual void join() => thread?.Join();

        public static Thread currentThread()
        {
            if (current == null) current = new Thread { thread = global::System.Threading.Thread.CurrentThread };
            return current;
        }

        internal static void checkInterrupted()
        {
            var t = currentThread();
            if (t.interrupted) { t.interrupted = false; throw new InterruptedException(); }
            t.waiting = true;
        }
        internal static void clearFlag() { var t = currentThread(); t.interrupted = false; t.waiting = false; }

        public static void sleep(long millis)
        {
            var t = currentThread();
            // A negative millis value returns at once, while Java's sleep throws
            // IllegalArgumentException.
            long end = System.currentTimeMillis() + millis;
            lock (t.sleepLock)
            {
                while (true)
                {
                    if (t.interrupted) { t.interrupted = false; throw new InterruptedException("sleep interrupted"); }
                    long left = end - System.currentTimeMillis();
                    if (left <= 0) return;
                    global::System.Threading.Monitor.Wait(t.sleepLock, (int)global::System.Math.Min(left, int.MaxValue));
                }
            }
        }
    }
}
