using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a pump (P61L, P21L, P2.2L); its row holds the pressure read by the AUX command.
    /// </summary>
    public class P61LInstrument : BaseInstrument
    {
        public P61LInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
