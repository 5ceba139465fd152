using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a UV detector (UVD2.1S).
    /// </summary>
    public class UVD21SInstrument : BaseInstrument
    {
        public UVD21SInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
