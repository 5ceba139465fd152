using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
    /// <summary>
    /// A setup query sent as text over UDP (Lantronix style); every reply is kept as it came.
    /// </summary>
    public class BroadcastLantronixUDpProccessor : BroadcastProccessor
    {
        public BroadcastLantronixUDpProccessor(string command, IPEndPoint endPoint, Socket socket, BroadcastLantronixUDpResponseHandler responseHandler)
            : base(command, endPoint, socket, responseHandler)
        {
        }
    }

    public class BroadcastLantronixUDpResponseHandler : BroadcastResponseHandler
    {
        public BroadcastLantronixUDpResponseHandler(Socket client, int port, EventWaitHandle waitHandle)
            : base(client, port, waitHandle)
        {
        }
    }
}
