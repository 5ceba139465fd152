using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a fraction collector (FOXY-R1).
    /// </summary>
    public class FoxyR1Instrument : BaseInstrument
    {
        public FoxyR1Instrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
