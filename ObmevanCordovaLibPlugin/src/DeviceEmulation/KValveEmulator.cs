using System;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
	class KValveEmulator
		: ValveSubEmulator
	{
		/// <summary>
		/// Defaults: actuator mode 2, six ports, position 1.
		/// </summary>
		int m_iActuatorMode = 2;
		int m_iNumberOfPorts = 6;
		int m_iCurrentPosition = 1;
		private static readonly String COMMAND_IDENTIFY_REQ = "IDENTIFY?";
		private static readonly String COMMAND_IDENTIFY_SET = "IDENTIFY:";

		private static readonly String COMMAND_P_REQ = "P";
		private static readonly String COMMAND_N_REQ = "N?";
		private static readonly String COMMAND_N_SET = "N";
		private static readonly String COMMAND_L_SET = "L";
		private static readonly String COMMAND_I_SET = "I"; // injection position (default 2: V-pos)
		private static readonly string COMMAND_OK = "OK";


		public KValveEmulator(ASM21LEmulator asm, int port, int pos, EInstrType valveType) : base(asm, port, pos)
		{
			// In an ASM slot only the port count depends on the type; unlisted types keep six
			// ports.
			switch( valveType )
			{
				case EInstrType.ASM_VVALVE_6_2:
					m_iNumberOfPorts = 6;
					break;
				case EInstrType.ASM_VVALVE_10_10:
					m_iNumberOfPorts = 10;
					break;
				case EInstrType.ASM_VVALVE_6_6:
					m_iNumberOfPorts = 6;
					break;
			}
		}

		/// <summary>
		/// Standalone valve: no host and position -1, so IsSubDevice returns false.
		/// </summary>
		public KValveEmulator( int port, EInstrType valveType )
			: base( null, port, -1 )
		{
			switch( valveType )
			{
				case EInstrType.KVALVE_6_2:
					m_iActuatorMode = 3;
					m_iNumberOfPorts = 6;
					break;
				case EInstrType.KVALVE_6_6:
					m_iActuatorMode = 2;
					m_iNumberOfPorts = 6;
					break;
			}
		}

		public override void fireProgramEvent( int value, bool bLastOne )
		{
			setCurPos( value );
		}

		public override EInstrType GetSubType()
		{
			return EInstrType.ASM_KVALVE;
		}


		public void setCurPos( int iPos )
		{
			m_iCurrentPosition = iPos;
		}

		public override string GetSerialNumber()
		{
			return "DVB1235" + m_iPort;
		}

		public override string GetIdentify()
		{
			var str = "IDENTIFY:7,Torretia,VALVE 6," + GetSerialNumber()+",5,1";
			return str;
		}

		public override bool UseAnswerPrefix()
		{
			return false;
		}

		public override bool IsSubDevice()
		{
			return m_ASM != null;
		}

		public override string GetAnswerEx( string strCommand )
		{
			// K2mt mini
			if( strCommand == COMMAND_P_REQ )
			{
				// An exact "P" gets an empty answer on this path instead of the position.
				return ""; // ignore P?
			}
			return GetAnswer( strCommand );
		}

		public override string GetAnswer( string strCommand )
		{
			string str = "";

			strCommand = strCommand.Replace( "\r", "" );
			if( strCommand == COMMAND_L_SET )
			{
				m_iCurrentPosition = 1;
				str = COMMAND_OK;
			}
			else if( strCommand == COMMAND_I_SET )
			{
				m_iCurrentPosition = 2;
				str = COMMAND_OK;
			}
			else if( strCommand == COMMAND_P_REQ )
			{
				if( m_iActuatorMode == 3 )
				{
					// E.g. mode 3 at position 2 answers "I"; mode 2 at position 2 answers "2".
					str = ( m_iCurrentPosition == 1 ) ? "L" : "I";
				}
				else
				{
					str = m_iCurrentPosition.ToString();
				}
			}
			else if( strCommand == COMMAND_N_REQ )
			{
				str = COMMAND_N_SET + m_iActuatorMode;
			}
			else if( strCommand == COMMAND_IDENTIFY_REQ )
			{
				str = GetIdentify();
			}
			else if( strCommand.StartsWith( COMMAND_N_SET ) && strCommand.Length == 2 )
			{
				int iActMode;

				if( int.TryParse( strCommand.Substring( 1 ), out iActMode ) )
				{
					m_iActuatorMode = iActMode;
					m_iCurrentPosition = 1;
					str = COMMAND_OK;
				}
			}
			else
			{
				int iPos;

				// Any integer is accepted as a position, including 0 or negative values.
				if( int.TryParse( strCommand, out iPos ) )
				{
					m_iCurrentPosition = iPos;
					str = COMMAND_OK;
				}
			}

			if (str.Length == 0)
			{
				Console.WriteLine( "------------------------------------------------------------------" );
				Console.WriteLine( "TORRETIA Valve Unknown command: " + strCommand );
				Console.WriteLine( "------------------------------------------------------------------" );
			}

			return str;
		}

		public override void setType( short ports, short positions )
		{
			// positions is ignored; only the port count is stored.
			m_iNumberOfPorts = ports;
		}

	}
}
