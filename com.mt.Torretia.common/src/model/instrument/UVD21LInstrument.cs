using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a UV detector (UVD21L); a DT: frame carries three values after its timestamp.
    /// </summary>
    public class UVD21LInstrument : BaseInstrument
    {
        public UVD21LInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }

        public override int getDataAcquisitionResponseLength()
        {
            return 4;
        }
    }
}
