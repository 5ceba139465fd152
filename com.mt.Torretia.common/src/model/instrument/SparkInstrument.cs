using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for an autosampler behind a DIGI module (AS3950, AS6.1L, AS1).
    /// </summary>
    public class SparkInstrument : BaseInstrument
    {
        public SparkInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }
    }
}
