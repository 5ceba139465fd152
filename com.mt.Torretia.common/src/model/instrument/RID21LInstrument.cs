using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a refractive index detector (RID2.1L).
    /// </summary>
    public class RID21LInstrument : BaseInstrument
    {
        public RID21LInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
