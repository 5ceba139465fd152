using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Obmevan.CordovaLib.Plugin.SocketClientInfrastructure
{
    /// <summary>
    /// Runs queued actions one after another, in order, on a worker thread of its own, so the
    /// commands to one instrument never overlap.
    /// </summary>
    public class ActionQueuedProcessor
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private Thread _worker;

        public void Startup()
        {
            _worker = new Thread(() =>
            {
                foreach (var action in _queue.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true, Name = "ActionQueuedProcessor" };
            _worker.Start();
        }

        public void Process(Action action)
        {
            _queue.Add(action);
        }

        /// <summary>
        /// Takes no more actions; the one running finishes, and those still queued are run.
        /// </summary>
        public void Shutdown()
        {
            _queue.CompleteAdding();
        }
    }
}
