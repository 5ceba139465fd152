using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for an instrument without its own driver (P2.1S, UNKNOWN and unmapped codes).
    /// </summary>
    public class SmallInstrument : BaseInstrument
    {
        public SmallInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
