/*
 * Emulates an ASM21L host that answers text commands and holds up to three sub-device emulators in
 * left, middle and right slots. GetAnswer strips carriage returns, matches the command by prefix
 * and returns a fixed or computed reply; anything unmatched is logged and answered OK. Timetable
 * commands (ATTSET, PTTSET, VTTSET, DTTSET) build lines in the nested ASM21LProgram, and UNHOLD
 * starts it. On each due line the program copies its event values into this emulator and forwards
 * one value per slot to the sub-devices. STATUS replies report uptime, state, program time and the
 * three current events.
 */
using System;
using System.Linq;
using System.Text;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
	public class ASM21LEmulator
			: BaseEmulator
	{
		/// <summary>
		/// Sizes m_Events and every program line's event list; STATUS and EVENTS: both carry
		/// exactly this many values.
		/// </summary>
		private static readonly int EVENT_COUNT = 3;
		/// <summary>
		/// State codes written to State and reported as the second STATUS field.
		/// </summary>
		private static readonly int SYS_ST_INITIALIZING = 0;
		private static readonly int SYS_ST_OFF = 1;
		private static readonly int SYS_ST_IDLE = 2;
		private static readonly int SYS_ST_RUN = 3;
		private static readonly int SYS_ST_HOLD = 4;
		private static readonly int SYS_ST_STANDBY = 6;
		private static readonly int SYS_ST_FAILED = 8;

		/// <summary>
		/// Slots 0, 1 and 2 as set by SetSubDevice; an empty slot reports id 0 in IDENTIFY and is
		/// skipped by stop and program events.
		/// </summary>
		private BaseSubEmulator leftInstr = null;
		private BaseSubEmulator middleInstr = null;
		private BaseSubEmulator rightInstr = null;

		public BaseEmulator GetLeftInstr()
		{
			return leftInstr;
		}

		public void setState( int iNewState )
		{
			// Requests are ignored while the program timer runs; GetAnswer writes State directly
			// and does not go through this check.
			if( m_ASM21LProgram.isRunning() )
			{
				return;
			}
			State = iNewState;
		}

		public int getState()
		{
			return State;
		}

		/// <summary>
		/// Commands are matched with StartsWith after carriage returns are removed, so trailing
		/// parameters after these prefixes are allowed.
		/// </summary>
		private readonly string COMMAND_REMOTE_SET = "REMOTE:";
		private readonly string COMMAND_REMOTE_REQ = "REMOTE?";
		private readonly string COMMAND_STATUS_REQ = "STATUS?";
		private readonly string COMMAND_SERVICE = "SERVICE";
		private readonly string COMMAND_SERVICE_REQ = "SERVICE?";
		private readonly string COMMAND_SERVICE_SET = "SERVICE:";
		private readonly string COMMAND_LSSENS_REQ = "LSSENS?";
		private readonly string COMMAND_LS_REQ = "LS?";
		private readonly string COMMAND_LOCAL = "LOCAL";
		private readonly string COMMAND_OK = "OK";
		private readonly string COMMAND_GLP_REQ = "GLP?";
		private readonly string COMMAND_GLP_B_REQ = "GLP_B?";
		private readonly string COMMAND_GLP_P_REQ = "GET_GLP_P:";
		private readonly string COMMAND_GLP_V_REQ = "GET_GLP_V:";
		private readonly string COMMAND_GLP_D_REQ = "GET_GLP_D:";
		private readonly string COMMAND_PAR_V_SET = "SET_PAR_V:";
		private readonly string COMMAND_LSINFO_REQ = "LSINFO?";
		private readonly string COMMAND_RAMP_SET = "RAMP:";
		private readonly string COMMAND_RAMP = "RAMP";
		private readonly string COMMAND_SMODE_SET = "SM:";
		private readonly string COMMAND_SHUTDOWN = "SHUTDOWN";
		private readonly string COMMAND_POWERUP = "POWERUP";
		private readonly string COMMAND_TT_SET = "TT_SET:";
		private readonly string COMMAND_START_SET = "START:";
		private readonly string COMMAND_STOP_SET = "STOP:";
		private readonly string COMMAND_UNHOLD = "UNHOLD";
		private readonly string COMMAND_CONFIG_SET = "CONFIG:";
		private readonly string COMMAND_CONFIG_REQ = "CONFIG?";
		private readonly string COMMAND_EVENTS_SET = "EVENTS:";
		private readonly string COMMAND_ATT_SET = "ATTSET:";
		private readonly string COMMAND_PTT_SET = "PTTSET:";
		private readonly string COMMAND_VTT_SET = "VTTSET:";
		private readonly string COMMAND_DTT_SET = "DTTSET:";
		private readonly string COMMAND_UNITS_SET = "UNITS:";

		/// <summary>
		/// Current event values, set by EVENTS: or copied from a program line, and reported in
		/// STATUS.
		/// </summary>
		private int[] m_Events = new int[EVENT_COUNT];
		/// <summary>
		/// Milliseconds (ticks / 10000) at construction; STATUS reports time elapsed since then.
		/// </summary>
		private long m_lStart = DateTime.Now.Ticks / 10000;
		internal ASM21LProgram m_ASM21LProgram;
		/// <summary>
		/// Comma-separated service settings; SERVICE: replaces it whole, and SERVICE? overwrites
		/// fields 3 and 5 with the local address and field 6 with the port.
		/// </summary>
		private string m_strService = "1,115200,1,2130706433,4278190080,2130706433,10013,1,0,0,1,1000,0,0,0";

		public ASM21LEmulator( int port )
			: base( port )
		{
			// The program gets a back-reference so it can write m_Events and reach the sub-device
			// slots.
			m_ASM21LProgram = new ASM21LProgram( this );
			State = SYS_ST_OFF;
		}

		public void SetSubDevice( int pos, BaseSubEmulator device )
		{
			// Positions other than 0, 1 and 2 are ignored.
			switch( pos )
			{
				case 0:
					leftInstr = device;
					break;
				case 1:
					middleInstr = device;
					break;
				case 2:
					rightInstr = device;
					break;
			}
		}

		public BaseSubEmulator GetSubDevice( int pos )
		{
			switch( pos )
			{
				case 0:
					return leftInstr;
				case 1:
					return middleInstr;
				case 2:
					return rightInstr;
				default:
					return null;
			}
		}

		public override string GetSerialNumber()
		{
			// Fixed prefix plus port, e.g. port 10013 gives "FYA141210013".
			return "FYA1412" + m_iPort;
		}

		public override string GetIdentify()
		{
			// The last three IDENTIFY fields are the ids of the left, middle and right slots, 0
			// when a slot is empty.
			int id1 = 0;
			int id2 = 0;
			int id3 = 0;

			if ( leftInstr != null )
			{
				id1 = ConvertTypeToTorretiaID( leftInstr.GetSubType() );
			}
			if ( middleInstr != null )
			{
				id2 = ConvertTypeToTorretiaID( middleInstr.GetSubType() );
			}
			if ( rightInstr != null )
			{
				id3 = ConvertTypeToTorretiaID( rightInstr.GetSubType() );
			}
			var str = "IDENTIFY:11,Torretia,ASM21L," + GetSerialNumber() +",1,8,6,"+id1+","+id2+","+id3;
			return str;
		}

		private int ConvertTypeToTorretiaID( EInstrType type )
		{
			int iRet = 0;
			// Both ASM_VVALVE_10_10 and ASM_VVALVE_6_6 report id 2; every other type reports its
			// enum value.
			switch (type)
			{
				case EInstrType.ASM_VVALVE_10_10:
				case EInstrType.ASM_VVALVE_6_6:
						iRet = 2;
						break;
				default:
						iRet = (int)type;
						break;
			}
			return iRet;
		}

		public override bool UseAnswerPrefix()
		{
			return true;
		}

		/// <summary>
		/// The host answers extended commands exactly like normal ones.
		/// </summary>
		public override string GetAnswerEx( string strCommand )
		{
			return GetAnswer( strCommand );
		}

		public override string GetAnswer( string strCommand )
		{
			string strRet = "";

			// Removed so prefix checks and parsed fields do not carry the line terminator.
			strCommand = strCommand.Replace( "\r", "" );
			if( strCommand.StartsWith( COMMAND_UNITS_SET ) )
			{
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_REMOTE_SET ) )
			{
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_REMOTE_REQ ) )
			{
				strRet = "REMOTE:1";
			}
			else if( strCommand.StartsWith( COMMAND_LOCAL ) )
			{
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith(COMMAND_STATUS_REQ))
			{
				strRet = composeStatus();

			}
			else if (strCommand.StartsWith(COMMAND_SERVICE_REQ))
			{
				// always change host and port so that ICPP_Device can work
				var split = m_strService.Split( ',' );
				// m_lAddress is the local IPv4 address as an unsigned host-order number, written
				// in decimal.
				split[3] = m_lAddress.ToString();
				split[5] = m_lAddress.ToString();
				split[6] = m_iPort.ToString();
				var sb = new StringBuilder();
				for( int i =0; i < split.Length; i++ )
				{
					sb.Append( split[i] );
					sb.Append( ',' );
				}
				// Rejoined with a comma after each field and the trailing comma cut off below; the
				// result is stored, so later SERVICE? replies start from it.
				m_strService = sb.ToString();
				m_strService = m_strService.Substring( 0, m_strService.Length - 1 );

        // set network port + network address (of local device)
				strRet = COMMAND_SERVICE_SET + m_strService;
			}
			else if( strCommand.StartsWith( COMMAND_LS_REQ ) )
			{
				strRet = "LS:2155,0";
			}
			else if( strCommand.StartsWith( COMMAND_GLP_REQ ) )
			{
				strRet = "GLP:2995943651,0,01.01.2015 00.00.00,13.03.2015 08.48.07,12.06.2012 12.41.26,152,12.06.2012 12.41.26,152,15.06.2012 08.08.27,152,15.06.2012 08.08.35,152,10.01.2013 14.34.04,157";
			}
			else if( strCommand.StartsWith( COMMAND_GLP_P_REQ ) )
			{
				// Requires the left slot to hold a P41SEmulator, otherwise the cast fails; its
				// head type times 1000 is embedded in the reply.
				strRet = "GET_GLP_P:1,34,0,BDA000098765,00.00.0000 00.00.00,00.00.0000 00.00.00,0,0,1758,0,0,0,0,0," + ( ( P41SEmulator ) leftInstr ).m_iHeadType*1000 + ",,0,0,0,0,0,0";
			}
			else if( strCommand.StartsWith( COMMAND_GLP_V_REQ ) )
			{
				strRet = "GET_GLP_V:0,0,0,,00.00.0000 00.00.00,00.00.0000 00.00.00,0,0,1";
			}				
			else if( strCommand.StartsWith( COMMAND_GLP_D_REQ ) )
			{
				strRet = "GET_GLP_D:1,4,0,DOA124100006,12.04.2001 00.00.00,12.10.2012 00.00.00,0,58689,0,0,8900,796372,553775,SCA122906463,53401,363,,0,0,1396786481,2,2,35815,6";
			}
			else if( strCommand.StartsWith( COMMAND_LSINFO_REQ ) )
			{
				strRet = "LSINFO:1,0,4,6420195,4";
			}
			else if( strCommand.StartsWith( COMMAND_SMODE_SET ) )
			{
				strRet = COMMAND_OK;
			}



			else if (strCommand.StartsWith(COMMAND_SERVICE_SET))
			{
				// Stores the text after the colon as the new service string.
				parseCommand( strCommand );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_ATT_SET ) )
			{
				// Only the text between the first and any second colon is passed to the program
				// parser.
				var ss = strCommand.Split( ':' );
				m_ASM21LProgram.parseProgramLineA( ss[1] );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_PTT_SET ) )
			{
				var ss = strCommand.Split( ':' );
				m_ASM21LProgram.parseProgramLineP( ss[1] );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_VTT_SET ) )
			{
				var ss = strCommand.Split( ':' );
				m_ASM21LProgram.parseProgramLineV( ss[1] );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_DTT_SET ) )
			{
				var ss = strCommand.Split( ':' );
				m_ASM21LProgram.parseProgramLineD( ss[1] );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_START_SET ) )
			{
				var ss = strCommand.Split( ':' );
				// START:2 moves to HOLD; any other value only answers OK. The program itself
				// starts on UNHOLD.
				if (ss[1] == "2")
				{
					State = SYS_ST_HOLD;
				}
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_UNHOLD ) )
			{
				m_ASM21LProgram.start();
				State = SYS_ST_RUN;

				leftInstr.State = 1;

				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_STOP_SET ) )
			{
				// stop only clears the running flag; the timer is disposed on its next tick, while
				// parseStop sets the state at once.
				m_ASM21LProgram.stop();
				parseStop( strCommand );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_EVENTS_SET ) )
			{
				var ss = strCommand.Split( ':' );
				parseEvents( ss[1] );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_SHUTDOWN ) )
			{
				// Moves to STANDBY and sets the left instrument to state 0; the left slot must be
				// filled.
				State = SYS_ST_STANDBY;

				leftInstr.State = 0;

				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_POWERUP ) )
			{
				// POWERUP returns to OFF.
				State = SYS_ST_OFF;
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_PAR_V_SET ) )
			{
				var ss = strCommand.Split( ':' );
				// Payload "slot,ports,positions" changes the port configuration of the valve in
				// that slot.
				parseSetValve( ss[1] );
				strRet = COMMAND_OK;
			}
			else if( strCommand.StartsWith( COMMAND_LSSENS_REQ ) )
			{
				strRet = "LSSENS:2";
			}

			// Unknown commands are logged to the console and still answered OK.
			if( strRet.Length == 0 )
			{
				// Command not found send OK
				Console.WriteLine( "------------------------------------------------------------------" );
				Console.WriteLine( "ASM21L Unknown command: " + strCommand );
				Console.WriteLine( "------------------------------------------------------------------" );

				strRet = COMMAND_OK;
			}

			return strRet;
		}

		private void parseCommand(string strCommand)
		{
			var strSplit = strCommand.Split( ':' );

			if (strSplit[0].StartsWith(COMMAND_SERVICE))
			{
				parseService( strSplit[1] );
			}
		}

		private void parseStop( string strCommand )
		{
			// Without a colon the mode defaults to 1; e.g. "STOP:0" gives IDLE, while "STOP" or
			// "STOP:1" gives OFF.
			int iMode = 1;
			var strSplit = strCommand.Split( ':' );
			if (strSplit.Length >=2)
			{
				iMode = int.Parse( strSplit[1] );
			}
			if (iMode == 1)
			{
				State = SYS_ST_OFF;
			}
			else
			{
				State = SYS_ST_IDLE;
			}

			if( leftInstr != null )
			{
				// Each filled slot receives the same mode.
				leftInstr.stopCommand( iMode );
			}
			if( middleInstr != null )
			{
				middleInstr.stopCommand( iMode );
			}
			if( rightInstr != null )
			{
				rightInstr.stopCommand( iMode );
			}
		}

		private void parseService(string strCommand)
		{
			// An empty payload keeps the previous service string.
			if (strCommand.Length > 0)
			{
				m_strService = strCommand.Replace("\r", "");
			}
		}

		private void parseEvents( string strCommand )
		{
			strCommand = strCommand.Replace( "\r", "" );
			var strOut = strCommand.Split( ',' );
			// Fewer than three values leaves the events unchanged; values beyond the third are
			// ignored. E.g. "1,0,2" sets events to 1, 0 and 2.
			if( strOut.Length < EVENT_COUNT )
			{
				return;
			}
			for( int i = 0; i < m_Events.Length; i++ )
			{
				m_Events[i] = int.Parse( strOut[i] );
			}
		}

		private void parseSetValve(string strCommand)
		{
			strCommand = strCommand.Replace("\r", "");
			var strOut = strCommand.Split(',');
			// The addressed slot must hold a ValveSubEmulator, otherwise the cast fails.
			var valve = (ValveSubEmulator)GetSubDevice( short.Parse( strOut[0] ) );
			valve.setType( short.Parse( strOut[1] ), short.Parse( strOut[2] ) );
		}

		private string composeStatus()
		{
			string strMV;
			long lXX;
			long lYY;
			long lNN;

			strMV = "STATUS:{0},{1},0,{2},0,{3},{4},{5},0,0";

			// E.g. 5000 ms uptime, state 3, program time 1200 and events 1,0,0 give
			// "STATUS:5000,3,0,1200,0,1,0,0,0,0".
			lXX = DateTime.Now.Ticks / 10000 - m_lStart;  // time since start
			lYY = State;                                        // system state
			// Zero when the program is not running.
			lNN = m_ASM21LProgram.timePassed();                                          // program time passed
			return string.Format( strMV, lXX, lYY, lNN, m_Events[0], m_Events[1], m_Events[2] );
		}

		/// <summary>
		/// Timetable for the host; lines are keyed by start time, and several commands may fill the
		/// same line.
		/// </summary>
		internal class ASM21LProgram : ProgramEmulator
		{
			private ASM21LEmulator m_ASM21LEmul;

			public ASM21LProgram( ASM21LEmulator emul )
			{
				m_ASM21LEmul = emul;
			}

			public void parseProgramLineA( string strLine )
			{
				var strOut = strLine.Split( ',' );
				// Needs at least six fields: field 1 is the start time and fields 3 to 5 are the
				// three events.
				if( strOut.Length < 6 )
				{
					return;
				}

				long lStartTime = long.Parse( strOut[1] );
				// A line starting at time 0 begins a new timetable, so all previously stored lines
				// are dropped first.
				if( lStartTime == 0 )
				{
					m_Program.Clear();
				}

				ProgramLineASM21L line = getLineByTime( lStartTime );

				for( int i = 0; i < ASM21LEmulator.EVENT_COUNT; i++ )
				{
					line.m_Events[i] = int.Parse( strOut[3 + i] );
				}
			}

			public void parseProgramLineP( string strLine )
			{
				// Field 0 is the slot index (0 to 2) and field 3 that slot's value; P and D lines
				// need five fields, V lines four.
				var strOut = strLine.Split( ',' );
				if( strOut.Length < 5 )
				{
					return;
				}

				long lStartTime = long.Parse( strOut[1] );
				ProgramLineASM21L line = getLineByTime( lStartTime );

				line.m_iProgramValue[int.Parse( strOut[0] )] = int.Parse( strOut[3] );
			}

			public void parseProgramLineD( string strLine )
			{
				var strOut = strLine.Split( ',' );
				if( strOut.Length < 5 )
				{
					return;
				}

				long lStartTime = long.Parse( strOut[1] );
				ProgramLineASM21L line = getLineByTime( lStartTime );

				line.m_iProgramValue[int.Parse( strOut[0] )] = int.Parse( strOut[3] );
			}

			public void parseProgramLineV( string strLine )
			{
				var strOut = strLine.Split( ',' );
				if( strOut.Length < 4 )
				{
					return;
				}

				long lStartTime = long.Parse( strOut[1] );
				ProgramLineASM21L line = getLineByTime( lStartTime );

				line.m_iProgramValue[int.Parse( strOut[0] )] = int.Parse( strOut[3] );
			}

			public ProgramLineASM21L getCurrentLine()
			{
				// m_iCurrentLine must be within the program; ProgramTask checks this before
				// calling the hook.
				return (ProgramLineASM21L)m_Program[m_iCurrentLine];
			}

			public ProgramLineASM21L getLineByTime( long lTime )
			{
				ProgramLineASM21L line;

				// A matching start time returns the existing line; otherwise a new line is
				// appended at the end. Lines are not sorted, so they run in the order their times
				// first arrived.
				for( int i = 0; i < m_Program.Count; i++ )
				{
					line = (ProgramLineASM21L)m_Program[i];
					if( line.m_lRunTimeMs == lTime )
					{
						return line;
					}
				}
				line = new ProgramLineASM21L( ASM21LEmulator.EVENT_COUNT );
				line.m_lRunTimeMs = lTime;
				m_Program.Add( line );
				return line;
			}

			public ProgramLineASM21L getPreviousLine()
			{
				if( m_iCurrentLine > 0 )
				{
					return (ProgramLineASM21L)m_Program[m_iCurrentLine - 1];
				}
				return null;
			}

			override public void changeStatusToNextLine(bool bLastOne)
			{
				// Called by ProgramTask once elapsed time reaches the current line's run time.
				var asmLine = getCurrentLine();

				for( int i = 0; i < ASM21LEmulator.EVENT_COUNT; i++ )
				{
					m_ASM21LEmul.m_Events[i] = asmLine.m_Events[i];
				}

				if( m_ASM21LEmul.leftInstr != null )
				{
					m_ASM21LEmul.leftInstr.fireProgramEvent( asmLine.m_iProgramValue[0], bLastOne );
				}
				if( m_ASM21LEmul.middleInstr != null )
				{
					m_ASM21LEmul.middleInstr.fireProgramEvent( asmLine.m_iProgramValue[1], bLastOne );
				}
				if( m_ASM21LEmul.rightInstr != null )
				{
					m_ASM21LEmul.rightInstr.fireProgramEvent( asmLine.m_iProgramValue[2], bLastOne );
				}

				// The final line returns the host to IDLE.
				if( bLastOne )
				{
					m_ASM21LEmul.State = SYS_ST_IDLE;
				}
			}

			public class ProgramLineASM21L
				: ProgramLineBase
			{
				/// <summary>
				/// One value per slot: index 0 left, 1 middle, 2 right.
				/// </summary>
				public int[] m_iProgramValue = new int[3];

				public ProgramLineASM21L( int iEventCount )
					: base( iEventCount )
				{
				}
			}
		}
	}
}
