// Stand-in for IKVM's java.nio and java.nio.channels: ByteBuffer, and a Selector over non-blocking
// System.Net.Sockets sockets (readiness found by Socket.Poll), as the converted selector loop calls them.
using Gen = System.Collections.Generic;
using Net = System.Net;
using Sockets = System.Net.Sockets;

namespace java.nio
{
    public class ByteBuffer : java.lang.Object
    {
        private readonly byte[] hb;
        private int pos, lim, cap;
        private ByteBuffer(int capacity) { hb = new byte[capacity]; cap = lim = capacity; }
        public static ByteBuffer allocate(int capacity) => new ByteBuffer(capacity);
        public ByteBuffer clear() { pos = 0; lim = cap; return this; }
        public ByteBuffer flip() { lim = pos; pos = 0; return this; }
        public ByteBuffer compact()
        {
            int n = lim - pos;
            global::System.Array.Copy(hb, pos, hb, 0, n);
            pos = n; lim = cap;
            return this;
        }
        public ByteBuffer put(byte[] src)
        {
            if (src.Length > lim - pos) throw new BufferOverflowException();
            global::System.Array.Copy(src, 0, hb, pos, src.Length);
            pos += src.Length;
            return this;
        }
        public ByteBuffer get(byte[] dst)
        {
            if (dst.Length > lim - pos) throw new BufferUnderflowException();
            global::System.Array.Copy(hb, pos, dst, 0, dst.Length);
            pos += dst.Length;
            return this;
        }
        public byte get() { if (pos >= lim) throw new BufferUnderflowException(); return hb[pos++]; }
        /// <summary>
        /// Checked only against the array's length, not against the limit as in Java.
        /// </summary>
        public byte get(int index) => hb[index];
        public bool hasRemaining() => pos < lim;
        public int remaining() => lim - pos;
        public int position() => pos;
        public ByteBuffer position(int p) { pos = p; return this; }
        public int limit() => lim;
        public int capacity() => cap;
        internal byte[] array() => hb;
        internal void advance(int n) => pos += n;
    }
    [global::System.Serializable] public class BufferOverflowException : java.lang.RuntimeException { }
    [global::System.Serializable] public class BufferUnderflowException : java.lang.RuntimeException { }
}

namespace java.nio.channels
{
    [global::System.Serializable] public class ConnectionPendingException : java.lang.IllegalStateException { public ConnectionPendingException() { } }
    [global::System.Serializable] public class CancelledKeyException : java.lang.IllegalStateException { public CancelledKeyException() { } }
    [global::System.Serializable] public class ClosedChannelException : java.io.IOException { public ClosedChannelException() { } }

    public abstract class SelectableChannel : java.lang.Object
    {
        public abstract bool isOpen();
        public abstract void close();
        public abstract SelectableChannel configureBlocking(bool block);
        /// <summary>
        /// Each call adds a new key, where Java returns the channel's existing key for that
        /// selector; nor is a blocking or closed channel refused as Java does.
        /// </summary>
        public virtual SelectionKey register(Selector sel, int ops, object att) => sel.Register(this, ops, att);
    }

    public class SocketChannel : SelectableChannel
    {
        internal readonly Sockets.Socket sock;
        private bool isOpenFlag = true, pending, connected;
        private java.net.Socket javaSocket;
        private java.net.InetSocketAddress remoteAddress;

        /// <summary>
        /// Only IPv4 sockets are made here, while Java's channel can also connect over IPv6.
        /// </summary>
        private SocketChannel() { sock = new Sockets.Socket(Sockets.AddressFamily.InterNetwork, Sockets.SocketType.Stream, Sockets.ProtocolType.Tcp); }
        public static SocketChannel open() => new SocketChannel();

        public override SelectableChannel configureBlocking(bool block) { sock.Blocking = block; return this; }

        /// <summary>Starts connecting; non-blocking: returns false and finishConnect() completes it.</summary>
        public virtual bool connect(java.net.SocketAddress remote)
        {
            // A connect while one is pending, after connecting, or on a closed channel goes
            // straight to the socket; Java throws ConnectionPendingException,
            // AlreadyConnectedException or ClosedChannelException there.
            var ep = ((java.net.InetSocketAddress)remote).EndPoint;
            remoteAddress = new java.net.InetSocketAddress(ep);
            try
            {
                sock.Connect(ep);
                connected = true;
                return true;
            }
            catch (Sockets.SocketException e) when (e.SocketErrorCode == Sockets.SocketError.WouldBlock || e.SocketErrorCode == Sockets.SocketError.InProgress)
            {
                pending = true;
                return false;
            }
            catch (Sockets.SocketException e) { throw java.net.SocketErrors.Map(e); }
        }

        /// <summary>
        /// Polls once without waiting even in blocking mode, where Java's finishConnect blocks
        /// until the connection is made or fails.
        /// </summary>
        public virtual bool finishConnect()
        {
            if (connected) return true;
            if (!pending) throw new NoConnectionPendingException();
            if (sock.Poll(0, Sockets.SelectMode.SelectError))
            {
                int err = (int)sock.GetSocketOption(Sockets.SocketOptionLevel.Socket, Sockets.SocketOptionName.Error);
                pending = false;
                throw new java.net.ConnectException("Connection refused" + (err != 0 ? " (" + err + ")" : ""));
            }
            if (sock.Poll(0, Sockets.SelectMode.SelectWrite))
            {
                int err = (int)sock.GetSocketOption(Sockets.SocketOptionLevel.Socket, Sockets.SocketOptionName.Error);
                if (err != 0) { pending = false; throw new java.net.ConnectException("Connection refused (" + err + ")"); }
                pending = false; connected = true;
                return true;
            }
            return false;
        }

        public override bool isOpen() => isOpenFlag;
        public virtual bool isConnected() => connected;
        public virtual bool isConnectionPending() => pending;
        public virtual java.net.Socket socket() => javaSocket ?? (javaSocket = new java.net.Socket(sock));
        public virtual java.net.SocketAddress getRemoteAddress()
        {
            if (!isOpenFlag) throw new ClosedChannelException();
            // As in Java, the address connected to, kept after the peer closes or resets.
            return connected ? remoteAddress : null;
        }

        /// <summary>Reads into the buffer's remaining space: bytes read, 0 if none waiting, -1 at end of stream.</summary>
        public virtual int read(java.nio.ByteBuffer dst)
        {
            if (!isOpenFlag) throw new ClosedChannelException();
            if (dst.remaining() == 0) return 0;
            try
            {
                // Gives 0 when nothing waits even on a blocking channel, where Java's read waits
                // for at least one byte.
                if (sock.Available == 0 && !sock.Poll(0, Sockets.SelectMode.SelectRead)) return 0;
                int n = sock.Receive(dst.array(), dst.position(), dst.remaining(), Sockets.SocketFlags.None, out var err);
                if (err == Sockets.SocketError.WouldBlock) return 0;
                if (err != Sockets.SocketError.Success) throw new java.io.IOException("Connection reset by peer: " + err);
                if (n == 0) return -1;
                dst.advance(n);
                return n;
            }
            catch (Sockets.SocketException e) { throw java.net.SocketErrors.Map(e); }
        }

        public virtual int write(java.nio.ByteBuffer src)
        {
            if (!isOpenFlag) throw new ClosedChannelException();
            try
            {
                int n = sock.Send(src.array(), src.position(), src.remaining(), Sockets.SocketFlags.None, out var err);
                if (err == Sockets.SocketError.WouldBlock) return 0;
                if (err != Sockets.SocketError.Success) throw new java.io.IOException("Broken pipe: " + err);
                src.advance(n);
                return n;
            }
            catch (Sockets.SocketException e) { throw java.net.SocketErrors.Map(e); }
        }

        /// <summary>
        /// The channel's selection keys are not cancelled, unlike Java; they turn invalid through
        /// isOpen but stay in the selector's keys().
        /// </summary>
        public override void close()
        {
            if (!isOpenFlag) return;
            isOpenFlag = false;
            try { if (sock.Connected) sock.Shutdown(Sockets.SocketShutdown.Both); } catch (global::System.Exception) { }
            sock.Close();
        }

        /// <summary>Ready operations now, out of the interest set.</summary>
        internal int ReadyOps(int interest)
        {
            int ready = 0;
            if (!isOpenFlag) return 0;
            try
            {
                if ((interest & SelectionKey.OP_CONNECT) != 0 && pending &&
                    (sock.Poll(0, Sockets.SelectMode.SelectWrite) || sock.Poll(0, Sockets.SelectMode.SelectError)))
                    ready |= SelectionKey.OP_CONNECT;
                if ((interest & SelectionKey.OP_READ) != 0 && connected && sock.Poll(0, Sockets.SelectMode.SelectRead))
                    ready |= SelectionKey.OP_READ;
                if ((interest & SelectionKey.OP_WRITE) != 0 && connected && sock.Poll(0, Sockets.SelectMode.SelectWrite))
                    ready |= SelectionKey.OP_WRITE;
            }
            catch (global::System.ObjectDisposedException) { }
            return ready;
        }
    }
    [global::System.Serializable] public class NoConnectionPendingException : java.lang.IllegalStateException { }

    public class SelectionKey : java.lang.Object
    {
        public const int OP_READ = 1, OP_WRITE = 4, OP_CONNECT = 8, OP_ACCEPT = 16;
        private readonly SelectableChannel ch;
        private readonly Selector sel;
        private readonly object att;
        private volatile int interest;
        internal int ready;
        private volatile bool valid = true;
        internal SelectionKey(SelectableChannel ch, Selector sel, int ops, object att) { this.ch = ch; this.sel = sel; interest = ops; this.att = att; }
        public bool isValid() => valid && ch.isOpen() && sel.isOpen();
        public SelectableChannel channel() => ch;
        public object attachment() => att;
        public int interestOps() => interest;
        /// <summary>
        /// Any operation bits are taken, where Java refuses those outside the channel's valid
        /// operations.
        /// </summary>
        public SelectionKey interestOps(int ops) { if (!valid) throw new CancelledKeyException(); interest = ops; return this; }
        public void cancel() { if (valid) { valid = false; sel.Cancelled(this); } }
        private int Ready() { if (!valid) throw new CancelledKeyException(); return ready; }
        public bool isReadable() => (Ready() & OP_READ) != 0;
        public bool isWritable() => (Ready() & OP_WRITE) != 0;
        public bool isConnectable() => (Ready() & OP_CONNECT) != 0;
        public bool isAcceptable() => (Ready() & OP_ACCEPT) != 0;
    }

    /// <summary>Keys live in keys() until cancelled (removed at the next select, as in Java).</summary>
    public class Selector : java.lang.Object
    {
        private readonly java.util.HashSet keySet = new java.util.HashSet();
        private readonly java.util.HashSet selected = new java.util.HashSet();
        private readonly Gen.List<SelectionKey> cancelled = new Gen.List<SelectionKey>();
        private bool isOpenFlag = true;

        public static Selector open() => new Selector();
        public bool isOpen() => isOpenFlag;
        public java.util.Set keys() { if (!isOpenFlag) throw new ClosedSelectorException(); return keySet; }
        public java.util.Set selectedKeys() { if (!isOpenFlag) throw new ClosedSelectorException(); return selected; }

        internal SelectionKey Register(SelectableChannel ch, int ops, object att)
        {
            var k = new SelectionKey(ch, this, ops, att);
            lock (keySet) keySet.add(k);
            return k;
        }
        internal void Cancelled(SelectionKey k) { lock (cancelled) cancelled.Add(k); }

        private void DropCancelled()
        {
            lock (cancelled)
            {
                foreach (var k in cancelled) { keySet.remove(k); selected.remove(k); }
                cancelled.Clear();
            }
        }

        /// <summary>Waits up to timeout ms (0 = forever) for a key to be ready; the number of keys newly selected.</summary>
        public int select(long timeout)
        {
            if (!isOpenFlag) throw new ClosedSelectorException();
            long end = java.lang.System.currentTimeMillis() + timeout;
            while (true)
            {
                DropCancelled();
                int count = 0;
                foreach (SelectionKey k in keySet.toArray())
                {
                    if (!k.isValid() || !(k.channel() is SocketChannel sc)) continue;
                    int r = sc.ReadyOps(k.interestOps());
                    if (r != 0)
                    {
                        // The ready set is replaced, while Java adds the new operations to those
                        // of a key already selected.
                        k.ready = r;
                        if (selected.add(k)) count++;
                    }
                }
                if (count > 0) return count;
                if (java.lang.Thread.currentThread().isInterrupted()) return 0;
                // A negative timeout waits forever here; Java's select throws
                // IllegalArgumentException for it.
                if (timeout > 0 && java.lang.System.currentTimeMillis() >= end) return 0;
                global::System.Threading.Thread.Sleep(2);
            }
        }

        public void close()
        {
            if (!isOpenFlag) return;
            isOpenFlag = false;
            // The channels are closed here; Java's Selector.close only deregisters them and leaves
            // them open.
            foreach (SelectionKey k in keySet.toArray()) { try { k.channel().close(); } catch (global::System.Exception) { } }
        }
    }
    [global::System.Serializable] public class ClosedSelectorException : java.lang.IllegalStateException { }
}
