using System.Runtime.Serialization;

namespace com.mt.Torretia.common.data.integration.model
{
    /// <summary>
    /// A program line as the page sends it: when it is reached (ms from the run's start), the
    /// block and serial number of its instrument, and the values it sets, under the keys of
    /// ALNOVIA's Constants (absent when the line does not set them).
    /// </summary>
    [DataContract]
    public class JsProgramLine
    {
        [DataMember]
        public int runTime;

        [DataMember]
        public string instrumentType;

        [DataMember]
        public string instrumentSN;

        [DataMember]
        public double? gradient;

        [DataMember]
        public int? currentPosition;
    }
}
