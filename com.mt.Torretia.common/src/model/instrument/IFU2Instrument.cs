using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for an interface unit (IFU2).
    /// </summary>
    public class IFU2Instrument : BaseInstrument
    {
        public IFU2Instrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
