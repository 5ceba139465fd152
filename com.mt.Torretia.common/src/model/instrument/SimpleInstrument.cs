using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for an assistant module (ASM2.2L).
    /// </summary>
    public class SimpleInstrument : BaseInstrument
    {
        public SimpleInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
