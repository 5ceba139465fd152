/*
 * Exchanges request/reply messages with a device over one TCP socket. CreateConnection must
 * succeed before SendCommand, because it creates the buffered writer and data reader that
 * SendCommand and GetAnswer share. Each SendCommand discards any bytes already waiting, writes and
 * flushes the command bytes, then has GetAnswer collect a fixed-size reply one byte at a time.
 * Failures never reach the caller: connecting yields false, and sending yields an empty
 * SparkCommand.
 */
using System;
using System.Linq;
using java.io;
using java.net;
using com.mt.Torretia.common.model.instrument;
using com.mt.Torretia.common.socket;

namespace com.mt.Torretia.common.broadcasting
{
	public class DigiClient : java.lang.Object
	{
		/// <summary>
		/// Created once in the constructor; CreateConnection connects this same instance instead of
		/// creating a new one.
		/// </summary>
		internal Socket _socket;

		internal BufferedOutputStream _out;

		internal DataInputStream _in;

		public DigiClient()
		{
			this._socket = new Socket();
		}
		
		/// <summary>
		/// Returns true only when connect and both stream wrappers succeeded; any exception is
		/// swallowed and gives false, and _out and _in may then stay unset.
		/// </summary>
		public virtual bool CreateConnection(string ip, int port)
		{
			int result = 0;
            try
            {
                 InetSocketAddress inetSocketAddress = new InetSocketAddress(ip, port);
                 this._socket.setTcpNoDelay(true);
                 // Connecting waits at most 500 ms. The 500 ms read timeout set next makes each
                 // blocking read in GetAnswer end with SocketTimeoutException.
                 this._socket.connect(inetSocketAddress, 500);
                 this._socket.setSoTimeout(500);
                 this._out = new BufferedOutputStream(this._socket.getOutputStream());
                 this._in = new DataInputStream(this._socket.getInputStream());

                 result = 1;
            }
            catch (SocketException)
            {
            }
	        catch(System.Exception)
	        {
	        }
			return result != 0;
		}
		
		public virtual void CloseConnection()
		{
            try
            {
                if (this._socket != null)
                {
                    this._socket.close();
                }
            }
            catch (IOException)
            {
            }
        }
		
		public virtual SparkCommand SendCommand(SparkCommand command)
		{
			// Uses a default reply length of 16 bytes.
			return this.SendCommand(command, 16);
		}
		
		public virtual SparkCommand SendCommand(SparkCommand command, int answerSize)
		{
			SparkCommand sparkCommand = new SparkCommand();
			byte[] array = command.getCommand();
			try
			{
				byte[] array2 = new byte[1024];
				// Drains stale input so the reply read afterwards belongs to this command; the
				// loop repeats only when a read filled the whole 1024-byte scratch buffer.
				if (this._in.available() > 0)
				{
					int num;
					do
					{
						num = this._in.read(array2, 0, Math.Min(this._in.available(), array2.Length));
					}
					while (num >= 1024 && num > 0);
				}
				this._out.write(array);
				this._out.flush();

				// Timeouts and I/O errors from here or from writing are caught below, so the
				// caller gets the blank SparkCommand created above.
				sparkCommand = this.GetAnswer(this._in, answerSize);
            }
            catch (SocketReadException)
            {
            }
            catch(SocketException)
            {
            }
            catch (System.Exception)
            {
            }
			return sparkCommand;
		}
		
        /// <summary>
        /// Reads one byte per call until size bytes arrive, the stream ends, a read times out, or
        /// 5000 ms pass since entry. A timeout, the deadline or zero bytes received throws
        /// SocketReadException. End of stream after at least one byte still returns a SparkCommand
        /// built from the buffer and size, with the unread part of the buffer left zero.
        /// </summary>
        private SparkCommand GetAnswer(DataInputStream in_, int size)
        {
            var array = new byte[1024];
            var num = 0;
            var flag = false;
            long num2 = java.lang.System.currentTimeMillis();
            while (true)
            {
                int num3;
                try
                {
                    num3 = in_.read(array, num, 1);
                }
                catch (SocketTimeoutException)
                {
                    flag = true;
                    break;
                }
                if (-1 == num3)
                {
                    break;
                }
                if (num3 > 0)
                {
                    num += num3;
                    if (num >= size)
                    {
                        break;
                    }
                }
                // The deadline is checked only after a read returns, and each read can block for
                // up to the socket's read timeout.
                if (java.lang.System.currentTimeMillis() - num2 > 5000L)
                {
                    flag = true;
                    break;
                }
            }
            if (num == 0)
                flag = true;
            if (!flag)
                return new SparkCommand(array, size);
            throw new SocketReadException("Response timeout is elapsed", ErrorCodes.ResponseTimeoutElapsed);
        }
	}
}
