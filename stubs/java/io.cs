// Stand-in for IKVM's java.io: only the members the converted code calls, on .NET streams, with Java's
// read() contract (-1 at end of stream; SocketTimeoutException when a socket read times out).
using System.Runtime.Serialization;

namespace java.io
{
    [global::System.Serializable]
    public class IOException : java.lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(string message, global::System.Exception cause) : base(message, cause) { }
        protected IOException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
    [global::System.Serializable] public class UnsupportedEncodingException : IOException { public UnsupportedEncodingException(string m) : base(m) { } }
    [global::System.Serializable] public class InterruptedIOException : IOException { public InterruptedIOException(string m) : base(m) { } }
    [global::System.Serializable] public class EOFException : IOException { public EOFException() { } }

    public class File : java.lang.Object
    {
        private readonly string path;
        public File(string path) { this.path = path; }
        public string getPath() => path;
        public bool exists() => global::System.IO.File.Exists(path) || global::System.IO.Directory.Exists(path);
        public bool delete()
        {
            try
            {
                if (global::System.IO.File.Exists(path)) { global::System.IO.File.Delete(path); return true; }
                if (global::System.IO.Directory.Exists(path)) { global::System.IO.Directory.Delete(path); return true; }
            }
            catch (global::System.Exception) { }
            return false;
        }
        public override string toString() => path;
    }

    public abstract class InputStream : java.lang.Object
    {
        /// <summary>Reads up to len bytes; -1 at end of stream.</summary>
        public abstract int read(byte[] b, int off, int len);
        /// <summary>
        /// Java's InputStream makes this single-byte read() abstract and builds the array read on
        /// top of it. Here the roles are reversed: a subclass must override the array read, and
        /// read() comes from it.
        /// </summary>
        public virtual int read()
        {
            var b = new byte[1];
            int n = read(b, 0, 1);
            return n <= 0 ? -1 : b[0];
        }
        public virtual int available() => 0;
        public virtual void close() { }
    }

    public abstract class OutputStream : java.lang.Object
    {
        public abstract void write(byte[] b, int off, int len);
        public virtual void write(byte[] b) => write(b, 0, b.Length);
        public virtual void flush() { }
        public virtual void close() { }
    }

    public class BufferedOutputStream : OutputStream
    {
        private readonly OutputStream @out;
        private readonly global::System.IO.MemoryStream buf = new global::System.IO.MemoryStream();
        public BufferedOutputStream(OutputStream @out) { this.@out = @out; }
        public override void write(byte[] b, int off, int len)
        {
            buf.Write(b, off, len);
            if (buf.Length >= 8192) flush();
        }
        public override void flush()
        {
            if (buf.Length > 0) { @out.write(buf.GetBuffer(), 0, (int)buf.Length); buf.SetLength(0); }
            @out.flush();
        }
        public override void close() { flush(); @out.close(); }
    }

    public class DataInputStream : InputStream
    {
        private readonly InputStream @in;
        public DataInputStream(InputStream @in) { this.@in = @in; }
        public override int read(byte[] b, int off, int len) => @in.read(b, off, len);
        public override int available() => @in.available();
        public override void close() => @in.close();
    }

    public class PrintStream : java.lang.Object
    {
        private readonly global::System.IO.TextWriter writer;
        public PrintStream(global::System.IO.TextWriter writer) { this.writer = writer; }
        public virtual void println(string s) { lock (writer) writer.WriteLine(s ?? "null"); }
    }
}
