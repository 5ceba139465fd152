using System.Diagnostics;

namespace Obmevan.CordovaLib.Plugin.SocketClientInfrastructure
{
    /// <summary>
    /// One page command for an instrument: the text written to the socket, the callback id its
    /// reply goes to, whether a reply is read, and how long a read may wait (the due time, ms).
    /// The stopwatch runs from creation, so the time spent in the queue is logged with the reply.
    /// </summary>
    public class CommandItem
    {
        public CommandItem(string command, string callbackId, bool asyncResponse, int dueTime)
        {
            Command = command;
            OriginalCommand = command;
            CallbackId = callbackId;
            AsyncResponse = asyncResponse;
            Timeout = dueTime > 0 ? dueTime : NoDueTime;
            Stopwatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// A receive timeout of 0 would wait for ever and hold up the queue: without a due time
        /// the read waits the parser's whole limit.
        /// </summary>
        private const int NoDueTime = 5000;

        public string Command { get; set; }

        public string OriginalCommand { get; private set; }

        public string CallbackId { get; private set; }

        public bool AsyncResponse { get; private set; }

        /// <summary>
        /// The socket's receive timeout for the reply, in ms.
        /// </summary>
        public int Timeout { get; private set; }

        public Stopwatch Stopwatch { get; private set; }
    }
}
