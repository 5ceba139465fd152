using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
    /// <summary>
    /// How a discovery round ended: instruments found or not (identify), or any reply heard or
    /// none before the timeout (other queries).
    /// </summary>
    public enum BroadcastResultType
    {
        SUCCESS,
        NOT_FOUND,
        Timeout,
        Responce
    }

    /// <summary>
    /// The outcome of one discovery round as the page gets it; an error is kept beside it.
    /// </summary>
    [DataContract]
    public class BroadcastResult
    {
        public BroadcastResult()
        {
            Instruments = new List<InstrumentDto>();
        }

        [DataMember]
        public BroadcastResultType ResultType { get; set; }

        [DataMember]
        public List<InstrumentDto> Instruments { get; set; }

        public bool HasErrors { get; set; }

        public string ErrorMessage { get; set; }
    }
}
