using com.mt.Torretia.common.nio.socket.model;

namespace com.mt.Torretia.common.model.instrument
{
    /// <summary>
    /// Driver for a diode array detector (DAD2.1L, DAD6.1L, MWD2.1L); a DT: frame carries four channels.
    /// </summary>
    public class DAD21LInstrument : BaseInstrument
    {
        public DAD21LInstrument(string model, TorretiaLogger logger)
            : base(model, logger)
        {
        }

        public override int getDataAcquisitionResponseLength()
        {
            return 5;
        }
    }
}
