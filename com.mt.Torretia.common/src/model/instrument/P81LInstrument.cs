using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a pump (P8.1L); its row holds the pressure read by the AUX command.
    /// </summary>
    public class P81LInstrument : BaseInstrument
    {
        public P81LInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
