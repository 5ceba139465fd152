using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
    /// <summary>
    /// Receives the replies to one broadcast on its socket, on a pool thread, until the socket's
    /// receive times out; then closes the socket and sets the wait handle. Each reply is kept as
    /// its sender's address and port with its text.
    /// </summary>
    public class BroadcastResponseHandler
    {
        protected Socket _client;
        protected readonly int _port;
        protected readonly EventWaitHandle _waitHandle;
        protected readonly BroadcastResult _result = new BroadcastResult();

        public BroadcastResponseHandler(Socket client, int port, EventWaitHandle waitHandle)
        {
            _client = client;
            _port = port;
            _waitHandle = waitHandle;
        }

        public BroadcastResult Result
        {
            get { return _result; }
        }

        public virtual void Proccess()
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    EndPoint remote = new IPEndPoint(IPAddress.Any, _port);
                    var data = new byte[1024];
                    int length;
                    while ((length = Receive(data, ref remote)) >= 0)
                    {
                        var sender = (IPEndPoint)remote;
                        _result.Instruments.Add(new InstrumentDto
                        {
                            Ip = sender.Address.ToString(), Port = sender.Port, Message = Encoding.ASCII.GetString(data, 0, length)
                        });
                    }
                    _result.ResultType = _result.Instruments.Count > 0 ? BroadcastResultType.Responce : BroadcastResultType.Timeout;
                }
                catch (Exception ex)
                {
                    Finish(ex.Message);
                    return;
                }
                Finish(null);
            });
        }

        /// <summary>
        /// The length of the next reply, or -1 once the receive times out.
        /// </summary>
        private int Receive(byte[] data, ref EndPoint remote)
        {
            try
            {
                return _client.ReceiveFrom(data, ref remote);
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.TimedOut)
                {
                    return -1;
                }
                throw;
            }
        }

        /// <summary>
        /// Ends the round: keeps the error (if any), closes the socket and releases the waiter.
        /// </summary>
        internal void Finish(string errorMessage)
        {
            if (errorMessage != null)
            {
                _result.HasErrors = true;
                _result.ErrorMessage = errorMessage;
            }
            _client.Close();
            _client = null;
            _waitHandle.Set();
        }
    }
}
