using System;
using java.util;
using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Protocol side of one instrument connection. Instruments take CR-ended ASCII commands and answer
    /// either with a frame 55 AA &lt;length hi&gt; &lt;length lo&gt; &lt;text&gt; or with text ended by CR;
    /// while running they send unsolicited data frames "DT:&lt;timestamp&gt;,&lt;value&gt;,...".
    /// parseResponse cuts the received bytes into responses; pushCommand/pushResponse pair each reply
    /// with the oldest command still waiting and fire its callback. The drivers tell apart only in the
    /// model and in how many values a data row holds.
    /// </summary>
    public abstract class BaseInstrument : java.lang.Object
    {
        /// <summary>A command left without reply this long (ms) means the instrument stopped answering.</summary>
        public const long RESPONSE_TIMEOUT = 5000L;

        protected const string DATA_ACQUISITION_PREFIX = "DT:";

        private const int FRAME_HEADER_LENGTH = 4;

        private readonly string model;

        private readonly TorretiaLogger logger;

        private string serialNumber;

        private string settings;

        private float dataRate;

        private readonly LinkedList pendingCommands;

        private long lastCommandSent;

        private long lastResponseReceived;

        protected BaseInstrument(string model, TorretiaLogger logger)
        {
            this.model = model;
            this.logger = null != logger ? logger : new SilentLogger();
            pendingCommands = new LinkedList();
            lastCommandSent = 0L;
            lastResponseReceived = getCurrentTimestamp();
        }

        public virtual string getInstrumentModel()
        {
            return model;
        }

        public virtual string getSerialNumber()
        {
            return serialNumber;
        }

        public virtual void setSerialNumber(string serialNumber)
        {
            this.serialNumber = serialNumber;
        }

        public virtual string getSettings()
        {
            return settings;
        }

        public virtual void setSettings(string settings)
        {
            this.settings = settings;
        }

        public virtual float getDataRate()
        {
            return dataRate;
        }

        public virtual void setDataRate(float dataRate)
        {
            this.dataRate = dataRate;
        }

        public virtual TorretiaLogger getLogger()
        {
            return logger;
        }

        /// <summary>
        /// Run files keep one int64 matrix per instrument at /&lt;model&gt;/&lt;serial number&gt;.
        /// </summary>
        public virtual string getHDF5DatasetName()
        {
            return "/" + model + "/" + serialNumber;
        }

        /// <summary>
        /// Columns of one data row: the elapsed time in ms, then the values a data frame carries.
        /// </summary>
        public virtual int getDataAcquisitionResponseLength()
        {
            return 2;
        }

        public virtual bool IsValve()
        {
            return false;
        }

        /// <summary>
        /// An empty block sized for the rows written at once (two seconds of data).
        /// </summary>
        public virtual ArrayList createDataAcquisitionBlock(float dataRate)
        {
            return new ArrayList(java.lang.Math.max(1, java.lang.Math.round(2f * dataRate)));
        }

        public virtual bool isDataAcquisitionResponse(TorretiaResponse response)
        {
            string text = response.ToString();
            return null != text && text.StartsWith(DATA_ACQUISITION_PREFIX, StringComparison.Ordinal);
        }

        public virtual bool isAUXResponse(TorretiaResponse response)
        {
            return response.isAUX();
        }

        /// <summary>
        /// One data row: column 0 holds the instrument's timestamp of a DT: frame (the caller replaces
        /// it by the elapsed time), the next columns the values. A DT: frame gives its values after the
        /// timestamp, the reply to an AUX command the numbers after its ':'. Missing values stay 0;
        /// null when the text holds no number.
        /// </summary>
        public virtual long[] parseDataAcquisitionResponse(TorretiaResponse response)
        {
            string text = response.ToString();
            if (null == text)
            {
                return null;
            }
            bool dataFrame = text.StartsWith(DATA_ACQUISITION_PREFIX, StringComparison.Ordinal);
            int colon = text.IndexOf(':');
            string[] fields = text.Substring(colon + 1).Trim().Split(',');
            long[] values = new long[getDataAcquisitionResponseLength()];
            int column = dataFrame ? 0 : 1;
            int parsed = 0;
            for (int i = 0; i < fields.Length && column < values.Length; i++)
            {
                long value;
                if (!long.TryParse(fields[i].Trim(), System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out value))
                {
                    if (dataFrame && 0 == i)
                    {
                        return null;
                    }
                    continue;
                }
                values[column++] = value;
                parsed++;
            }
            if (0 == parsed || (dataFrame && 1 == parsed && values.Length > 1))
            {
                return null;
            }
            return values;
        }

        /// <summary>
        /// Cuts the received bytes (buffer as filled by a channel read) into responses. A partial frame
        /// stays in the buffer (it then has bytes remaining) for the next read to complete.
        /// </summary>
        public virtual List parseResponse(java.nio.ByteBuffer buffer)
        {
            ArrayList responses = new ArrayList();
            buffer.flip();
            while (buffer.hasRemaining())
            {
                int start = buffer.position();
                int first = buffer.get(start) & 0xFF;
                if (0 == first || 10 == first || 13 == first)
                {
                    buffer.get();
                    continue;
                }
                bool framed = 0x55 == first || 0x66 == first;
                if (framed && buffer.remaining() >= 2 && (buffer.get(start + 1) & 0xFF) != (0x55 == first ? 0xAA : 0xBB))
                {
                    framed = false;
                }
                byte[] header;
                byte[] body;
                if (framed)
                {
                    if (buffer.remaining() < FRAME_HEADER_LENGTH)
                    {
                        break;
                    }
                    int length = (buffer.get(start + 2) & 0xFF) * 256 + (buffer.get(start + 3) & 0xFF);
                    if (buffer.remaining() < FRAME_HEADER_LENGTH + length)
                    {
                        break;
                    }
                    header = new byte[FRAME_HEADER_LENGTH];
                    buffer.get(header);
                    byte[] payload = new byte[length];
                    buffer.get(payload);
                    int end = length;
                    while (end > 0 && (13 == payload[end - 1] || 10 == payload[end - 1]))
                    {
                        end--;
                    }
                    body = new byte[end];
                    Array.Copy(payload, body, end);
                }
                else
                {
                    int cr = -1;
                    for (int i = start; i < buffer.limit(); i++)
                    {
                        if (13 == buffer.get(i))
                        {
                            cr = i;
                            break;
                        }
                    }
                    if (cr < 0)
                    {
                        break;
                    }
                    header = new byte[0];
                    body = new byte[cr - start];
                    buffer.get(body);
                    buffer.get();
                }
                TorretiaResponse response = new TorretiaResponse(header, body, null);
                response.setBinary(framed && 0x66 == first);
                response.setDataAcquisition(isDataAcquisitionResponse(response));
                responses.add(response);
            }
            return responses;
        }

        /// <summary>
        /// Queues a sent command for its reply; a command that waits for none is answered at once.
        /// False when a queued command was left without reply past RESPONSE_TIMEOUT: the instrument
        /// is taken as not answering (that command is failed and dropped).
        /// </summary>
        public virtual bool pushCommand(TorretiaCommand command)
        {
            if (expireUnanswered())
            {
                return false;
            }
            lock (pendingCommands)
            {
                lastCommandSent = getCurrentTimestamp();
                if (null != command.getWaitForResponse() && !command.getWaitForResponse().booleanValue())
                {
                    TorretiaCallback callback = command.pollCallback();
                    if (null != callback)
                    {
                        callback.success();
                    }
                    return true;
                }
                pendingCommands.addLast(command);
                return true;
            }
        }

        /// <summary>
        /// Fails and drops the oldest queued command when it has waited past RESPONSE_TIMEOUT
        /// without a reply; true when one was dropped.
        /// </summary>
        private bool expireUnanswered()
        {
            TorretiaCommand stale = null;
            lock (pendingCommands)
            {
                if (!pendingCommands.isEmpty() && getCurrentTimestamp() - lastCommandSent > RESPONSE_TIMEOUT && lastResponseReceived < lastCommandSent)
                {
                    stale = (TorretiaCommand)pendingCommands.pollFirst();
                }
            }
            if (null == stale)
            {
                return false;
            }
            logger.debug("no reply to " + stale.getCommand().Trim());
            TorretiaCallback callback = stale.pollCallback();
            if (null != callback)
            {
                callback.error("Response timeout is elapsed");
            }
            return true;
        }

        /// <summary>
        /// Hands a reply to the oldest waiting command it answers: a reply "NAME:..." answers the
        /// command NAME? or NAME:..., an OK/ERROR reply or a reply without ':' the oldest command.
        /// The command's callback gets success(text), or error(text) for an error reply. False when
        /// no waiting command takes it.
        /// </summary>
        public virtual bool pushResponse(TorretiaResponse response)
        {
            string text = response.ToString();
            lastResponseReceived = getCurrentTimestamp();
            TorretiaCommand answered = null;
            lock (pendingCommands)
            {
                Iterator iterator = pendingCommands.iterator();
                bool oldest = true;
                while (iterator.hasNext())
                {
                    TorretiaCommand command = (TorretiaCommand)iterator.next();
                    if (isAnswerTo(command, text, oldest))
                    {
                        iterator.remove();
                        answered = command;
                        break;
                    }
                    oldest = false;
                }
            }
            if (null == answered)
            {
                return false;
            }
            if (answered.getIsAux().booleanValue())
            {
                response.setAUX(true);
            }
            TorretiaCallback callback = answered.pollCallback();
            if (null != callback)
            {
                if (isErrorReply(text))
                {
                    callback.error(text);
                }
                else
                {
                    callback.success(text);
                }
            }
            return true;
        }

        protected virtual bool isAnswerTo(TorretiaCommand command, string reply, bool oldest)
        {
            int colon = reply.IndexOf(':');
            if (colon < 0 || isErrorReply(reply) || reply.StartsWith("OK", StringComparison.Ordinal))
            {
                return oldest;
            }
            string head = reply.Substring(0, colon);
            return head.Equals(command.parseCommand().Trim()) || (oldest && (command.getIsBinary().booleanValue() || command.isSimpleCommand()));
        }

        protected static bool isErrorReply(string reply)
        {
            return reply.StartsWith("ERROR", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when no command waits for a reply; one left unanswered past RESPONSE_TIMEOUT is
        /// failed and dropped first, so the next command can go.
        /// </summary>
        public virtual bool isAllCommandsProcessed()
        {
            expireUnanswered();
            lock (pendingCommands)
            {
                return pendingCommands.isEmpty();
            }
        }

        /// <summary>
        /// Alive while nothing waits for a reply, or the last command is still within its timeout.
        /// </summary>
        public virtual bool isAlive()
        {
            return isAllCommandsProcessed() || getCurrentTimestamp() - lastCommandSent <= RESPONSE_TIMEOUT;
        }

        /// <summary>
        /// A DUMMY command is not sent: the driver answers it itself.
        /// </summary>
        public virtual string processDummy(TorretiaCommand command)
        {
            return "OK";
        }

        /// <summary>
        /// Fails the commands still waiting: the connection is gone.
        /// </summary>
        public virtual void dispose()
        {
            lock (pendingCommands)
            {
                while (!pendingCommands.isEmpty())
                {
                    TorretiaCallback callback = ((TorretiaCommand)pendingCommands.pollFirst()).pollCallback();
                    if (null != callback)
                    {
                        callback.error("Device unavailable");
                    }
                }
            }
        }

        public virtual long getCurrentTimestamp()
        {
            return java.lang.System.currentTimeMillis();
        }

        public virtual long getLastResponseReceived()
        {
            return lastResponseReceived;
        }

        public virtual void setLastResponseReceived(long lastResponseReceived)
        {
            this.lastResponseReceived = lastResponseReceived;
        }

        public virtual long getLastCommandSent()
        {
            return lastCommandSent;
        }

        private sealed class SilentLogger : TorretiaLogger
        {
            public void debug(string message)
            {
            }

            public void dispose()
            {
            }
        }
    }
}
