using System;
using System.Net.Sockets;

namespace Obmevan.Extensions
{
    public static class TcpClientExtensions
    {
        /// <summary>
        /// Connects within the given time; past it the attempt is dropped and a SocketException
        /// with TimedOut is thrown. A refused or failed connect throws its own SocketException.
        /// The wait is the calling thread's own (a non-blocking connect polled for writing), so it
        /// does not hang on a busy thread pool.
        /// </summary>
        public static void Connect(this TcpClient client, string host, int port, TimeSpan timeout)
        {
            var socket = client.Client;
            socket.Blocking = false;
            try
            {
                socket.Connect(host, port);
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode != SocketError.WouldBlock && ex.SocketErrorCode != SocketError.InProgress)
                {
                    throw;
                }
            }
            if (!socket.Poll((int)(timeout.TotalMilliseconds * 1000), SelectMode.SelectWrite))
            {
                client.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            var error = (int)socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error);
            if (error != 0)
            {
                throw new SocketException(error);
            }
            socket.Blocking = true;
        }
    }
}
