using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a switching valve (TORRETIA VALVE, VALVE 6/12/16/LI); its row holds the valve position.
    /// </summary>
    public class TorretiaValveInstrument : BaseInstrument
    {
        public TorretiaValveInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }

        public override bool IsValve()
        {
            return true;
        }
    }
}
