using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a column thermostat (CT2.1); its row holds the temperature.
    /// </summary>
    public class CT21Instrument : BaseInstrument
    {
        public CT21Instrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
