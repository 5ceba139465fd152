/*
 * Wraps one received message as raw header and body bytes, a uuid string, a creation time and
 * several flags. ToString decodes the body as US-ASCII on first use and caches the text; setBody
 * clears that cache, so the next ToString decodes the new bytes. The three-argument constructor
 * stamps the current time, and the parameterless one leaves the timestamp at 0.
 */
using System;
using System.Text;

namespace com.mt.Torretia.common.nio.socket.model
{
    public class TorretiaResponse
    {
        private byte[] header;
        private byte[] body;
        private string uuid;
        private string strBody;
        /// <summary>
        /// Milliseconds since the Unix epoch when set by the three-argument constructor.
        /// </summary>
        private long timestamp;
        private bool retry;
        private bool dataAcquisition;
        private bool aux;
        private bool binary;
        private bool dummy;

        public virtual string getUuid()
        {
            return uuid;
        }

        public virtual bool isDataAcquisition()
        {
            return dataAcquisition;
        }

        public virtual long getTimestamp()
        {
            return timestamp;
        }

        public override string ToString()
        {
            // An empty cache means not yet decoded. A body that decodes to "" is therefore decoded
            // again on every call.
            if (string.IsNullOrEmpty(strBody))
            {
                try
                {
                    // The .NET ASCII decoder replaces any byte above 127 with '?'.
                    strBody = System.Text.Encoding.GetEncoding("US-ASCII").GetString(body);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.ToString());
                }
            }
            return strBody;
        }

        public TorretiaResponse(byte[] header, byte[] body, string uuid)
        {
            this.header = header;
            this.body = body;
            this.uuid = uuid;
            this.retry = false;
            this.dataAcquisition = false;
            this.aux = false;
            this.timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            this.binary = false;
            this.dummy = false;
            this.strBody = "";
        }

        /// <summary>
        /// header, body and uuid stay null, and the timestamp, retry, dataAcquisition and aux flags
        /// stay at 0 or false.
        /// </summary>
        public TorretiaResponse()
        {
            this.binary = false;
            this.dummy = false;
            this.strBody = "";
        }

        public virtual void setDataAcquisition(bool isDataAcquisition)
        {
            dataAcquisition = isDataAcquisition;
        }

        public virtual void setAUX(bool isAUX)
        {
            aux = isAUX;
        }

        public virtual byte[] getHeader()
        {
            return header;
        }

        public virtual byte[] getBody()
        {
            return body;
        }

        public virtual bool isBinary()
        {
            return binary;
        }

        public virtual void setBinary(bool isBinary)
        {
            binary = isBinary;
        }

        public virtual void setBody(byte[] body)
        {
            // Clears the cached text so ToString will not return text decoded from the previous
            // body.
            strBody = "";
            this.body = body;
        }

        public virtual bool isRetry()
        {
            return retry;
        }

        public virtual void setHeader(byte[] header)
        {
            this.header = header;
        }

        public virtual void setUuid(string uuid)
        {
            this.uuid = uuid;
        }

        public virtual void setRetry(bool retry)
        {
            this.retry = retry;
        }

        public virtual bool isAUX()
        {
            return aux;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual bool isDummy()
        {
            return dummy;
        }
    }
}
