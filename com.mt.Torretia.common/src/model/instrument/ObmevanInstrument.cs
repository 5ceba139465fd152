using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for an assistant manager module (ASM21L).
    /// </summary>
    public class ObmevanInstrument : BaseInstrument
    {
        public ObmevanInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
