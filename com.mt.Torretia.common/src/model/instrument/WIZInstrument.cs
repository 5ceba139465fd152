using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for an instrument behind a WIZnet serial-to-LAN module (WIZ).
    /// </summary>
    public class WIZInstrument : BaseInstrument
    {
        public WIZInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
