/*
 * Base for valve sub-devices; setType lets the host's SET_PAR_V command change the port
 * configuration.
 */
namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
	public abstract class ValveSubEmulator : BaseSubEmulator
	{
		public abstract void setType( short ports, short positions );

		public ValveSubEmulator( ASM21LEmulator asm, int port, int pos )
			: base( asm, port, pos )
		{
		}
	}
}
