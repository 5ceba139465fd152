/*
 * Tracks one sent command together with its response and a processed flag, stamping the send time
 * in milliseconds when the state is built; setProcessed only lets the flag turn true once the
 * command has no callbacks left waiting.
 */
using System;

namespace com.mt.Torretia.common.nio.socket.model
{
    public class TorretiaCommandState : java.lang.Object
    {
        internal TorretiaCommand command;
        internal TorretiaResponse response;

        internal bool processed;
        internal long sentTime;

        virtual public bool getProcessed()
        {
            return processed;
        }

        virtual public long getSentTime()
        {
            return sentTime;
        }

        virtual public TorretiaCommand getCommand()
        {
            return command;
        }

        virtual public void setProcessed(bool processed)
        {
            // True needs both an empty callback list and a true argument; with one callback still
            // queued, setProcessed(true) stores false, and a null command throws here.
            this.processed = (command.getCallbackList().isEmpty() && processed == true) ? true : false;
        }

        public TorretiaCommandState(TorretiaCommand command)
        {
            this.command = command;
            this.processed = false;
            this.sentTime = java.lang.System.currentTimeMillis();
        }

        virtual public void setResponse(TorretiaResponse response)
        {
            this.response = response;
        }

        virtual public void setCommand(TorretiaCommand command)
        {
            this.command = command;
        }

        virtual public TorretiaResponse getResponse()
        {
            return response;
        }

        virtual public void setSentTime(long sentTime)
        {
            this.sentTime = sentTime;
        }
    }
}
