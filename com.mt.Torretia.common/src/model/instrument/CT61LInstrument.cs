using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a column thermostat (CT6.1L); its row holds the temperature.
    /// </summary>
    public class CT61LInstrument : BaseInstrument
    {
        public CT61LInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
