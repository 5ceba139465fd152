/*
 * Base for emulators in an ASM21L slot, keeping the host and slot position; stop handling defaults
 * to nothing and sub-type to NONE.
 */
namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
	public abstract class BaseSubEmulator : BaseEmulator
	{
		protected int m_iPos;
		protected ASM21LEmulator m_ASM;

		public abstract void fireProgramEvent( int value, bool bLastOne );

		public BaseSubEmulator( ASM21LEmulator asm, int port, int pos )
			: base( port )
		{
			m_iPos = pos;
			m_ASM = asm;
		}

		public virtual void stopCommand( int mode )
		{

		}

		public virtual EInstrType GetSubType()
		{
			return EInstrType.NONE;
		}
	};
}
