using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a pump (P61L, P21L, P2.2L); its row holds the pressure read by the AUX command.
    /// </summary>
    public class P61LInstrument : BaseInstrument
    {
        private const string STATUS_PREFIX = "STATUS:";

        /// <summary>Field of a STATUS reply that holds the pressure.</summary>
        private const int STATUS_PRESSURE_FIELD = 17;

        public P61LInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }

        /// <summary>
        /// The pump's STATUS reply (the AUX command) gives the row its pressure; other replies
        /// are read as BaseInstrument reads them.
        /// </summary>
        public override long[] parseDataAcquisitionResponse(TorretiaResponse response)
        {
            string text = response.ToString();
            long pressure;
            if (null == text || !text.StartsWith(STATUS_PREFIX, System.StringComparison.Ordinal))
            {
                return base.parseDataAcquisitionResponse(response);
            }
            string[] fields = text.Substring(STATUS_PREFIX.Length).Split(',');
            if (fields.Length <= STATUS_PRESSURE_FIELD || !long.TryParse(fields[STATUS_PRESSURE_FIELD].Trim(), out pressure))
            {
                return null;
            }
            long[] values = new long[getDataAcquisitionResponseLength()];
            values[1] = pressure;
            return values;
        }
    }
}
