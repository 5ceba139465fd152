/*
 * Data contract for one discovered instrument, serialized under the required names ip, port and
 * message.
 */
using System.Runtime.Serialization;

namespace Obmevan.CordovaLib.Plugin.BroadcastInfrastructure
{
	[DataContract]
	public class InstrumentDto
	{
		[DataMember( IsRequired = true, Name = "ip" )]
		public string Ip { get; set; }

		[DataMember( IsRequired = true, Name = "port" )]
		public int Port { get; set; }

		[DataMember( IsRequired = true, Name = "message" )]
		public string Message { get; set; }
	}
}
