using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a third-party switching valve (VICI VALVE); its row holds the valve position.
    /// </summary>
    public class ViciValveInstrument : BaseInstrument
    {
        public ViciValveInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }

        public override bool IsValve()
        {
            return true;
        }
    }
}
