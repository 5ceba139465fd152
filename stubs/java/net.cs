// Stand-in for IKVM's java.net: the blocking TCP client socket the converted code calls, on
// System.Net.Sockets, with Java's timeouts (connect timeout, setSoTimeout -> SocketTimeoutException).
using Net = System.Net;
using Sockets = System.Net.Sockets;

namespace java.net
{
    [global::System.Serializable] public class SocketException : java.io.IOException { public SocketException() { } public SocketException(string m) : base(m) { } public SocketException(string m, global::System.Exception c) : base(m, c) { } }
    [global::System.Serializable] public class ConnectException : SocketException { public ConnectException(string m) : base(m) { } }
    [global::System.Serializable] public class SocketTimeoutException : java.io.InterruptedIOException { public SocketTimeoutException(string m) : base(m) { } }
    [global::System.Serializable] public class UnknownHostException : java.io.IOException { public UnknownHostException(string m) : base(m) { } }

    public abstract class SocketAddress : java.lang.Object { }

    public class InetAddress : java.lang.Object
    {
        internal readonly Net.IPAddress address;
        internal InetAddress(Net.IPAddress a) { address = a; }
        public string getHostAddress() => address.ToString();
        public override string toString() => "/" + address;

        internal static Net.IPAddress Resolve(string host)
        {
            if (Net.IPAddress.TryParse(host, out var ip)) return ip;
            try
            {
                // Only IPv4 addresses are returned and the socket is IPv4 only, whereas Java also
                // resolves and connects to IPv6 addresses.
                foreach (var a in Net.Dns.GetHostAddresses(host))
                    if (a.AddressFamily == Sockets.AddressFamily.InterNetwork) return a;
            }
            catch (Sockets.SocketException e) { throw new UnknownHostException(host + ": " + e.Message); }
            throw new UnknownHostException(host);
        }
    }

    public class InetSocketAddress : SocketAddress
    {
        internal readonly string host;
        internal readonly int port;
        public InetSocketAddress(string host, int port) { this.host = host; this.port = port; }
        internal InetSocketAddress(Net.IPEndPoint ep) { host = ep.Address.ToString(); port = ep.Port; }
        internal Net.IPEndPoint EndPoint => new Net.IPEndPoint(InetAddress.Resolve(host), port);
        public int getPort() => port;
        public string getHostString() => host;
        public override string toString() => (Net.IPAddress.TryParse(host, out _) ? "" : host) + "/" + host + ":" + port;
    }

    /// <summary>Maps .NET socket errors to the java.net exceptions the callers catch.</summary>
    internal static class SocketErrors
    {
        internal static java.io.IOException Map(Sockets.SocketException e)
        {
            if (e.SocketErrorCode == Sockets.SocketError.TimedOut || e.SocketErrorCode == Sockets.SocketError.WouldBlock)
                return new SocketTimeoutException("Read timed out");
            if (e.SocketErrorCode == Sockets.SocketError.ConnectionRefused) return new ConnectException("Connection refused");
            return new SocketException(e.Message, e);
        }
    }

    public class Socket : java.lang.Object
    {
        internal Sockets.Socket socket;
        private SocketInputStream input;
        private SocketOutputStream output;
        private bool closed;

        public Socket() { socket = new Sockets.Socket(Sockets.AddressFamily.InterNetwork, Sockets.SocketType.Stream, Sockets.ProtocolType.Tcp); }
        internal Socket(Sockets.Socket s) { socket = s; }

        public virtual void setTcpNoDelay(bool on) => socket.NoDelay = on;

        /// <summary>Connects within timeout ms (0 = no limit); SocketTimeoutException when it elapses.</summary>
        public virtual void connect(SocketAddress endpoint, int timeout)
        {
            var ep = ((InetSocketAddress)endpoint).EndPoint;
            try
            {
                // A negative timeout is treated as no limit here, while Java's connect throws
                // IllegalArgumentException for it.
                if (timeout <= 0) { socket.Connect(ep); return; }
                // A non-blocking connect waited for by poll: no thread-pool callback, which a busy
                // pool could hold back past the timeout.
                socket.Blocking = false;
                try { socket.Connect(ep); }
                catch (Sockets.SocketException e) when (e.SocketErrorCode == Sockets.SocketError.WouldBlock || e.SocketErrorCode == Sockets.SocketError.InProgress)
                {
                    bool ready = socket.Poll(timeout * 1000, Sockets.SelectMode.SelectWrite);
                    int error = (int)socket.GetSocketOption(Sockets.SocketOptionLevel.Socket, Sockets.SocketOptionName.Error);
                    if (error != 0) throw new Sockets.SocketException(error);
                    if (!ready)
                    {
                        socket.Close();
                        closed = true;
                        throw new SocketTimeoutException("connect timed out");
                    }
                }
                socket.Blocking = true;
            }
            catch (Sockets.SocketException e) { throw SocketErrors.Map(e); }
            catch (global::System.ObjectDisposedException) { throw new SocketException("Socket is closed"); }
        }

        /// <summary>Read timeout in ms; 0 = wait forever. A read that times out throws SocketTimeoutException.</summary>
        public virtual void setSoTimeout(int timeout) => socket.ReceiveTimeout = timeout;

        public virtual java.io.InputStream getInputStream()
        {
            if (closed || !socket.Connected) throw new SocketException("Socket is not connected");
            return input ?? (input = new SocketInputStream(this));
        }
        public virtual java.io.OutputStream getOutputStream()
        {
            if (closed || !socket.Connected) throw new SocketException("Socket is not connected");
            return output ?? (output = new SocketOutputStream(this));
        }
        public virtual void close()
        {
            if (closed) return;
            closed = true;
            try { if (socket.Connected) socket.Shutdown(Sockets.SocketShutdown.Both); } catch (global::System.Exception) { }
            socket.Close();
        }
        public virtual bool isClosed() => closed;
        public virtual InetAddress getInetAddress() => socket.RemoteEndPoint is Net.IPEndPoint ep ? new InetAddress(ep.Address) : null;
        public virtual int getPort() => socket.RemoteEndPoint is Net.IPEndPoint ep ? ep.Port : 0;

        private sealed class SocketInputStream : java.io.InputStream
        {
            private readonly Socket owner;
            internal SocketInputStream(Socket s) { owner = s; }
            public override int read(byte[] b, int off, int len)
            {
                if (len == 0) return 0;
                try
                {
                    // off and len are not checked first, so bad bounds surface as .NET
                    // ArgumentOutOfRangeException instead of Java's IndexOutOfBoundsException.
                    int n = owner.socket.Receive(b, off, len, Sockets.SocketFlags.None);
                    return n == 0 ? -1 : n;
                }
                catch (Sockets.SocketException e) { throw SocketErrors.Map(e); }
                catch (global::System.ObjectDisposedException) { throw new SocketException("Socket closed"); }
            }
            public override int available()
            {
                try { return owner.socket.Available; }
                catch (Sockets.SocketException e) { throw SocketErrors.Map(e); }
                catch (global::System.ObjectDisposedException) { throw new SocketException("Socket closed"); }
            }
        }

        private sealed class SocketOutputStream : java.io.OutputStream
        {
            private readonly Socket owner;
            internal SocketOutputStream(Socket s) { owner = s; }
            public override void write(byte[] b, int off, int len)
            {
                try
                {
                    while (len > 0) { int n = owner.socket.Send(b, off, len, Sockets.SocketFlags.None); off += n; len -= n; }
                }
                catch (Sockets.SocketException e) { throw SocketErrors.Map(e); }
                catch (global::System.ObjectDisposedException) { throw new SocketException("Socket closed"); }
            }
        }
    }
}
