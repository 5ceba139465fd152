using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a pump (P4.1S); its row holds the pressure read by the AUX command.
    /// </summary>
    public class P41SInstrument : BaseInstrument
    {
        public P41SInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
