using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a valve unit (VU4.1); its row holds the valve position.
    /// </summary>
    public class VU41Instrument : BaseInstrument
    {
        public VU41Instrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }

        public override bool IsValve()
        {
            return true;
        }
    }
}
