/*
 * Sends one-off UDP announcements from a fixed local port. Each instance binds, sends one message
 * and is closed.
 */
using System.Linq;
using System.Text;

using System.Net.Sockets;
using System.Net;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    public class VirtualDeviceListener
    {
        System.Net.Sockets.Socket _socket;
        public VirtualDeviceListener(int iPort)
        {
            _socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            _socket.EnableBroadcast = true;
            IPEndPoint bindEndPoint = new IPEndPoint(IPAddress.Any, iPort);
            // Binding to the device's port makes the datagram's source port equal the device's TCP
            // port.
            _socket.Bind(bindEndPoint);
        }

        public void SendIdentify(string message, string ipAddress, int port)
        {
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ipAddress), port);

            // Sent as ASCII with a trailing carriage return; IPAddress.Parse throws on text that
            // is not an address.
            _socket.SendTo(Encoding.ASCII.GetBytes(message+"\r"), endPoint);
        }

        public void Close()
        {
            _socket.Shutdown(SocketShutdown.Both);
            _socket.Close();
        }
    }
}
