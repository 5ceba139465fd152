/*
 * Holds the settings for one connection: destination host and port, instrument model, logger,
 * callback, uuid and a start time. Two constructors fill different subsets, and every field can
 * then be read or replaced through plain getters and setters with no checks on the values.
 */
using java.util;
using java.util.concurrent.atomic;

namespace com.mt.Torretia.common.nio.socket.model
{
    /// <summary>
    /// Stores Connection information.
    /// </summary>
    public class TorretiaConnection : java.lang.Object
    {
        /// <summary>
        /// Destination host name.
        /// </summary>
        string destinationHost;
        /// <summary>
        /// Destination port.
        /// </summary>
        int destinationPort;
        string uuid;
        /// <summary>
        /// Shared by both constructors; null is accepted as is, since neither constructor checks
        /// it.
        /// </summary>
        TorretiaCallback callback;
        string instrumentModel;
        TorretiaLogger logger;
        /// <summary>
        /// Zero after either constructor; only setConnectionStartedTime changes it, and nothing
        /// here compares it with a clock.
        /// </summary>
        long connectionStartedTime;

        /// <summary>
        /// Connection information used in TorretiaExecutor.
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="callback"></param>
        public TorretiaConnection(string uuid, TorretiaCallback callback)
        {
            // Host, model and logger stay null and the port stays 0 in a connection built this
            // way, so their getters return those defaults until set.
            this.uuid = uuid;
            this.callback = callback;
        }

        /// <summary>
        /// Connection information used in TorretiaConnector.
        /// </summary>
        /// <param name="destinationHost"></param>
        /// <param name="destinationPort"></param>
        /// <param name="instrumentModel"></param>
        /// <param name="logger"></param>
        /// <param name="callback"></param>
        public TorretiaConnection(string destinationHost, int destinationPort, string instrumentModel, TorretiaLogger logger, TorretiaCallback callback)
        {
            this.destinationHost = destinationHost;
            this.destinationPort = destinationPort;
            this.callback = callback;
            // Set to null explicitly, so getUuid returns null until setUuid assigns one.
            this.uuid = null;
            this.instrumentModel = instrumentModel;
            this.logger = logger;
            this.connectionStartedTime = 0;
        }

        virtual public string getDestinationHost()
        {
            return destinationHost;
        }

        virtual public void setDestinationHost(string destinationHost)
        {
            this.destinationHost = destinationHost;
        }

        virtual public int getDestinationPort()
        {
            return destinationPort;
        }

        /// <summary>
        /// Any int is stored, including zero, negatives or values above the TCP port range of 0 to
        /// 65535.
        /// </summary>
        virtual public void setDestinationPort(int destinationPort)
        {
            this.destinationPort = destinationPort;
        }

        virtual public TorretiaCallback getCallback()
        {
            return callback;
        }

        virtual public void setCallback(TorretiaCallback callback)
        {
            this.callback = callback;
        }

        virtual public string getUuid()
        {
            return this.uuid;
        }

        /// <summary>
        /// Replaces the value with no check, so null or an empty string is stored as given.
        /// </summary>
        virtual public void setUuid(string uuid)
        {
            this.uuid = uuid;
        }

        virtual public string getInstrumentModel()
        {
            return this.instrumentModel;
        }

        virtual public void setInstrumentModel(string instrumentModel)
        {
            this.instrumentModel = instrumentModel;
        }

        virtual public TorretiaLogger getLogger()
        {
            return this.logger;
        }

        virtual public void setLogger(TorretiaLogger logger)
        {
            this.logger = logger;
        }

        virtual public long getConnectionStartedTime()
        {
            return this.connectionStartedTime;
        }

        virtual public void setConnectionStartedTime(long connectionStartedTime)
        {
            this.connectionStartedTime = connectionStartedTime;
        }
    }
}
