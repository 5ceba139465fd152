using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
    /// <summary>
    /// Sends one broadcast from its socket and hands the socket to the response handler, which
    /// collects the replies until the receive timeout.
    /// </summary>
    public class BroadcastProccessor
    {
        /// <summary>
        /// How long (ms) the handler waits for a further reply.
        /// </summary>
        public const int ReceiveTimeout = 2000;

        private readonly byte[] _message;
        private readonly IPEndPoint _endPoint;
        private readonly Socket _socket;
        private readonly BroadcastResponseHandler _responseHandler;

        public BroadcastProccessor(byte[] message, IPEndPoint endPoint, Socket socket, BroadcastResponseHandler responseHandler)
        {
            _message = message;
            _endPoint = endPoint;
            _socket = socket;
            _responseHandler = responseHandler;
        }

        public BroadcastProccessor(string message, IPEndPoint endPoint, Socket socket, BroadcastResponseHandler responseHandler)
            : this(Encoding.ASCII.GetBytes(message), endPoint, socket, responseHandler)
        {
        }

        /// <summary>
        /// A failed send ends the round at once with its error.
        /// </summary>
        public void Start()
        {
            try
            {
                _socket.ReceiveTimeout = ReceiveTimeout;
                _socket.SendTo(_message, _endPoint);
            }
            catch (SocketException ex)
            {
                _responseHandler.Finish(ex.Message);
                return;
            }
            _responseHandler.Proccess();
        }

        public BroadcastResult GetResult()
        {
            return _responseHandler.Result;
        }
    }
}
