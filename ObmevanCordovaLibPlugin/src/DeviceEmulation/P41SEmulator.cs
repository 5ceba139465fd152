/*
 * Emulates a sub-device attached to an ASM21LEmulator that is driven by text commands. GetAnswer
 * matches each command by prefix against a fixed list and returns the reply text. Set commands
 * store their values in fields that later queries echo back. Live readings come from the parent's
 * program: composeStatus and the PRESSURE? query call getCurrentFlow, which interpolates the
 * program lines at this device's position, and getCurrentPressure, which turns that flow into a
 * noisy pressure. ON, OFF and stopCommand switch State between the two system states, and ON and
 * OFF also set the parent's State.
 */
using System;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    public class P41SEmulator : BaseSubEmulator
    {
        /// <summary>
        /// Fixed reply to IDENTIFY?, the same for every instance and unrelated to the port-based
        /// serial built by GetSerialNumber.
        /// </summary>
        public static readonly string RESPONSE_IDENTIFY = "IDENTIFY:1,Torretia,P4.1S,BDA000098765,0,2,2,1,10000,3,FAP141100001";

        /// <summary>
        /// Minimum number of comma-separated fields an EVENTS: command must carry; it equals the
        /// length of m_Events.
        /// </summary>
        private static readonly int EVENT_COUNT = 8;
        /// <summary>
        /// Values for this device's own State: ON sets SYS_ST_ON, while OFF and stopCommand(1) set
        /// SYS_ST_OFF.
        /// </summary>
        private static readonly int SYS_ST_OFF = 0;
        private static readonly int SYS_ST_ON = 1;

        /// <summary>
        /// Values written to or tested on the parent's m_ASM.State, which uses its own numbering.
        /// ON sets idle and OFF sets off, so OFF writes 1 to the parent while the same number means
        /// "on" for this device. Standby forces the reported pressure to zero.
        /// </summary>
        private static readonly int ASM_ST_OFF = 1;
        private static readonly int ASM_ST_IDLE = 2;
        private static readonly int ASM_ST_STANDBY = 6;

        /// <summary>
        /// Limits read and replaced by the IMIN/IMAX/PMIN/PMAX commands. The 10 and 50 variants
        /// share one field, so PMAX10:250 also changes what PMAX50? reports.
        /// </summary>
        private int m_iIMin = (int)3;
        private int m_iIMax = (int)97;
        private int m_iPMax = (int)400;
        /// <summary>
        /// Flow reported when the parent program is not running or is on its last line. FLOW: and
        /// fireProgramEvent set it, and stopCommand(1) clears it to 0.
        /// </summary>
        private int m_iFlow;
        private int m_iPMin;
        /// <summary>
        /// Reported by HEADTYPE? and replaced by HEADTYPE:.
        /// </summary>
        public int m_iHeadType = 10;

        /// <summary>
        /// Filled by EVENTS:, which either updates the entries in order or returns early and leaves
        /// them unchanged.
        /// </summary>
        private int[] m_Events = new int[8];
        private int[] m_Gradient = new int[] { 100, 0, 0, 0 };
        /// <summary>
        /// Creation time in milliseconds: DateTime ticks are 100-nanosecond units, so dividing by
        /// 10000 gives milliseconds.
        /// </summary>
        private long m_lStart = (System.DateTime.Now.Ticks / (long)10000);

        /// <summary>
        /// Comma-separated settings blocks. Each query returns its block verbatim after the
        /// matching set prefix. Each set command replaces the whole block as text without checking
        /// its fields. An empty value keeps the old block.
        /// </summary>
        private string m_strService = "1,115200,1,2887469161,4294967040,2887469057,10001,15,25,30,1000,5,1,2,17696,0,44591,70600,0,2,1,1,0,0,7,5,0,0,70000,100,100,10000,460,340,1000,35000,2,11,1,0,1,1,1,30,1,5,25,50,100";
        private string m_strAnOut = "7,5,0,100";
        private string m_strPLim = "0,70000";
        private string m_strSmPMax = "0,90,9000,0";
        private string m_strPurge = "2000,0,1000,0,0,5000,1";
        private string m_strConfig = "2,10000,3,0,1,1,0,0";
        private string m_strSValve = "1,1";

        /// <summary>
        /// Prefixes tested with StartsWith in GetAnswer. Many *_SET strings also serve as the reply
        /// prefix for the matching query; for example, PMAX50? answers "PMAX50:400" with the
        /// default limit.
        /// </summary>
        private readonly string COMMAND_IDENTIFY = "IDENTIFY?";
        private readonly string COMMAND_REMOTE_SET = "REMOTE:";
        private readonly string COMMAND_REMOTE_REQ = "REMOTE?";
        private readonly string COMMAND_STATUS_REQ = "STATUS?";
        private readonly string COMMAND_SERVICE = "SERVICE";
        private readonly string COMMAND_SERVICE_REQ = "SERVICE?";
        private readonly string COMMAND_SERVICE_SET = "SERVICE:";
        private readonly string COMMAND_GLPTIME = "GLPTIME";
        private readonly string COMMAND_GLPTIME_REQ = "GLPTIME?";
        private readonly string COMMAND_GLPTIME_SET = "GLPTIME:";
        private readonly string COMMAND_PURGE_REQ = "PURGE?";
        private readonly string COMMAND_PURGE_SET = "PURGE:";
        private readonly string COMMAND_PLIM_REQ = "PLIM?";
        private readonly string COMMAND_PLIM_SET = "PLIM:";
        private readonly string COMMAND_PMAX10_SET = "PMAX10:";
        private readonly string COMMAND_PMIN10_SET = "PMIN10:";
        private readonly string COMMAND_PMAX10_REQ = "PMAX10?";
        private readonly string COMMAND_PMIN10_REQ = "PMIN10?";
        private readonly string COMMAND_PLIM10_SET = "PLIM10:";
        private readonly string COMMAND_PLIM10_REQ = "PLIM10?";
        private readonly string COMMAND_COMPR_REQ = "COMPR?";
        private readonly string COMMAND_COMPR_B_REQ = "COMPR_B?";
        private readonly string COMMAND_SM_PMAX_REQ = "SM_PMAX?";
        private readonly string COMMAND_SM_PMAX_SET = "SM_PMAX:";
        private readonly string COMMAND_HEAD_REQ = "HEAD?";
        private readonly string COMMAND_HEAD_B_REQ = "HEAD_B?";
        private readonly string COMMAND_SVALVE_REQ = "SVALVE?";
        private readonly string COMMAND_SVALVE_SET = "SVALVE:";
        private readonly string COMMAND_AN_OUT_REQ = "AN_OUT?";
        private readonly string COMMAND_AN_OUT_SET = "AN_OUT:";
        private readonly string COMMAND_AN_OUT = "AN_OUT";
        private readonly string COMMAND_FLIM_REQ = "FLIM?";
        private readonly string COMMAND_LS_REQ = "LS?";
        private readonly string COMMAND_LOCAL = "LOCAL";
        private readonly string COMMAND_OK = "OK";
        private readonly string COMMAND_GLP_REQ = "GLP?";
        private readonly string COMMAND_GLP_B_REQ = "GLP_B?";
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
        private readonly string COMMAND_HEADTYPE_REQ = "HEADTYPE?";
        private readonly string COMMAND_HEADTYPE_SET = "HEADTYPE:";
        private readonly string COMMAND_PMAX50_REQ = "PMAX50?";
        private readonly string COMMAND_PMAX50_SET = "PMAX50:";
        private readonly string COMMAND_PMIN50_REQ = "PMIN50?";
        private readonly string COMMAND_PMIN50_SET = "PMIN50:";
        private readonly string COMMAND_IMAX50_REQ = "IMAX50?";
        private readonly string COMMAND_IMAX50_SET = "IMAX50:";
        private readonly string COMMAND_IMAX10_REQ = "IMAX10?";
        private readonly string COMMAND_IMAX10_SET = "IMAX10:";
        private readonly string COMMAND_IMIN50_REQ = "IMIN50?";
        private readonly string COMMAND_IMIN50_SET = "IMIN50:";
        private readonly string COMMAND_IMIN10_REQ = "IMIN10?";
        private readonly string COMMAND_IMIN10_SET = "IMIN10:";
        private readonly string COMMAND_FLOW_SET = "FLOW:";
        private readonly string COMMAND_PRESSURE_REQ = "PRESSURE?";
        private readonly string COMMAND_PRESSURE_SET = "PRESSURE:";
        private readonly string COMMAND_ON = "ON";
        private readonly string COMMAND_OFF = "OFF";
     
        /// <summary>
        /// A new instance starts in the off system state; the parent emulator, port and position
        /// are passed to the base constructor.
        /// </summary>
        public P41SEmulator(ASM21LEmulator asm, int port, int pos)
            : base(asm, port, pos)
        {
            this.State = P41SEmulator.SYS_ST_OFF;
        }


        /// <summary>
        /// Stores the program value as the flow and ignores bLastOne. getCurrentFlow reports this
        /// value once the program has stopped or reached its last line.
        /// </summary>
        public override void fireProgramEvent(int value, bool bLastOne)
        {
            this.m_iFlow = value;
        }

        public override EInstrType GetSubType()
        {
            // The sub-type reported for this device is ASM_20P.
            return EInstrType.ASM_20P;
        }


        public override string GetSerialNumber()
        {
            // Builds the serial from the port, so port 3 gives "BDA00003".
            return "BDA0000" + this.m_iPort;
        }

        public override string GetIdentify()
        {
            return P41SEmulator.RESPONSE_IDENTIFY;
        }

        public override bool UseAnswerPrefix()
        {
            // Tells the caller that replies from this device carry no answer prefix.
            return false;
        }

        public override bool IsSubDevice()
        {
            // Marks this instance as a sub-device of the parent emulator.
            return true;
        }

        /// <summary>
        /// Only the exact text "STATUS?" gets an empty reply here. Carriage returns are not
        /// stripped yet, so "STATUS?\r" falls through to GetAnswer and produces a full status line.
        /// Every other command goes to GetAnswer unchanged.
        /// </summary>
        public override string GetAnswerEx(string strCommand) 
        {
            if (strCommand == (COMMAND_STATUS_REQ))
            {
                return "";
            }

            return GetAnswer(strCommand);
        }
       
        /// <summary>
        /// Strips carriage returns first, so "FLOW:500\r" parses as 500. The branches are tested in
        /// order and the first matching prefix wins. A new command whose text begins with an
        /// existing prefix must therefore be placed above that prefix. Set commands read the text
        /// between the first and second colon, and int.Parse throws FormatException on non-numeric
        /// values.
        /// </summary>
        public override string GetAnswer(string strCommand)
        {
            string strResult = "";
            strCommand = strCommand.Replace("\r", "");

            if (strCommand.StartsWith(COMMAND_IDENTIFY))
            {
                strResult = this.GetIdentify();
            }
            else if (strCommand.StartsWith(COMMAND_REMOTE_SET))
            {
                // Remote mode changes are acknowledged without storing anything; REMOTE? always
                // answers 1.
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_REMOTE_REQ))
            {
                strResult = "REMOTE:1";
            }
            else if (strCommand.StartsWith(COMMAND_HEADTYPE_REQ))
            {
                strResult = COMMAND_HEADTYPE_SET + this.m_iHeadType.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_HEADTYPE_SET))
            {
                // Index 1 of the colon split holds the value, so "HEADTYPE:12" stores 12.
                String[] strValues = strCommand.Split(':');
                m_iHeadType = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_PMAX50_REQ))
            {
                strResult = COMMAND_PMAX50_SET + this.m_iPMax.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_PMIN50_REQ))
            {
                strResult = COMMAND_PMIN50_SET + this.m_iPMin.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_PMAX50_SET))
            {
                String[] strValues = strCommand.Split(':');
                m_iPMax = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_PMIN50_SET))
            {
                String[] strValues = strCommand.Split(':');
                m_iPMin = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_PLIM10_REQ))
            {
                // Constant reply that does not depend on m_iPMax or on any PLIM setting.
                strResult = COMMAND_PLIM10_SET + "400";
            }
            else if (strCommand.StartsWith(COMMAND_PMAX10_REQ))
            {
                strResult = COMMAND_PMAX10_SET + this.m_iPMax.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_PMIN10_REQ))
            {
                strResult = COMMAND_PMIN10_SET + this.m_iPMin.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_PMAX10_SET))
            {
                // Writes the same field as PMAX50:, so both query families see the change.
                String[] strValues = strCommand.Split(':');
                m_iPMax = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_PMIN10_SET))
            {
                String[] strValues = strCommand.Split(':');
                m_iPMin = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }


            else if (strCommand.StartsWith(COMMAND_IMAX50_REQ))
            {
                strResult = COMMAND_IMAX50_SET + this.m_iIMax.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_IMAX50_SET))
            {
                String[] strValues = strCommand.Split(':');
                m_iIMax = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }


            else if (strCommand.StartsWith(COMMAND_IMAX10_REQ))
            {
                strResult = COMMAND_IMAX10_SET +this.m_iIMax.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_IMAX10_SET))
            {
                String[] strValues = strCommand.Split(':');
                m_iIMax = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_IMIN50_REQ))
            {
                strResult = COMMAND_IMIN50_SET + this.m_iIMin.ToString();
            }
            else if (strCommand.StartsWith(COMMAND_IMIN50_SET))
            {
                String[] strValues = strCommand.Split(':');
                m_iIMin = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_IMIN10_REQ))
            {
                strResult = COMMAND_IMIN10_SET + this.m_iIMin.ToString();

            }
            else if (strCommand.StartsWith(COMMAND_IMIN10_SET))
            {
                String[] strValues = strCommand.Split(':');
                m_iIMin = int.Parse(strValues[1]);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_FLOW_SET))
            {
                String[] strValues = strCommand.Split(':');
                // The stored flow is reported only when getCurrentFlow does not interpolate
                // program lines, that is, when no program is running or it is on its last line.
                m_iFlow = int.Parse(strValues[1]);
                strResult = COMMAND_OK;

            }
            else if (strCommand.StartsWith(COMMAND_LOCAL))
            {
                // LOCAL is acknowledged without any change of state.
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_STATUS_REQ))
            {
                // Reached by status requests that GetAnswerEx does not catch, including
                // "STATUS?\r" and direct calls to GetAnswer.
                strResult = composeStatus();
            }
            else if (strCommand.StartsWith(COMMAND_SERVICE_REQ))
            {
                strResult = COMMAND_SERVICE_SET + m_strService;
            }
            else if (strCommand.StartsWith(COMMAND_CONFIG_REQ))
            {
                strResult = COMMAND_CONFIG_SET + m_strConfig;
            }
            else if (strCommand.StartsWith(COMMAND_CONFIG_SET))
            {
                String[] strValues = strCommand.Split(':');
                // Only the segment between the first and second colon is stored, so a value that
                // itself contains a colon is cut at that colon.
                parseConfig(strValues[1]);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_PURGE_REQ))
            {
                strResult = COMMAND_PURGE_SET + m_strPurge;
            }
            else if (strCommand.StartsWith(COMMAND_PURGE_SET))
            {
                String[] strValues = strCommand.Split(':');
                parsePurge(strValues[1]);
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_PLIM_REQ))
            {
                strResult = COMMAND_PLIM_SET + m_strPLim;
            }
            else if (strCommand.StartsWith(COMMAND_PLIM_SET))
            {
                String[] strValues = strCommand.Split(':');
                parsePLim(strValues[1]);
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_COMPR_REQ))
            {
                // Fixed replies that no command can change.
                strResult = "COMPR:460,340,7895,6368,7895,6368,7895,6368";
            }

            else if (strCommand.StartsWith(COMMAND_COMPR_B_REQ))
            {
                strResult = "COMPR_B:960,1230,7895,6368,7895,6368,7895,6368";
            }

            else if (strCommand.StartsWith(COMMAND_SM_PMAX_REQ))
            {
                strResult = COMMAND_SM_PMAX_SET + m_strSmPMax;
            }
            else if (strCommand.StartsWith(COMMAND_SM_PMAX_SET))
            {
                String[] strValues = strCommand.Split(':');
                parseSmPMax(strValues[1]);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_HEAD_REQ))
            {
                strResult = "HEAD:10000,3,0,70000,PFA130500001";
            }
            else if (strCommand.StartsWith(COMMAND_HEAD_B_REQ))
            {
                strResult = "HEAD_B:10000,3,0,70000,PFA130600004";
            }

            else if (strCommand.StartsWith(COMMAND_SVALVE_REQ))
            {
                strResult = COMMAND_SVALVE_SET + m_strSValve;
            }
            else if (strCommand.StartsWith(COMMAND_SVALVE_SET))
            {
                String[] strValues = strCommand.Split(':');
                parseSValve(strValues[1]);
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_AN_OUT_REQ))
            {
                strResult = COMMAND_AN_OUT_SET + m_strAnOut;

            }
            else if (strCommand.StartsWith(COMMAND_FLIM_REQ))
            {
                strResult = "FLIM:0,10000,1000,0";
            }

            else if (strCommand.StartsWith(COMMAND_LS_REQ))
            {
                strResult = "LS:2155,0";
            }
            else if (strCommand.StartsWith(COMMAND_GLP_REQ))
            {
                strResult = "GLP:2218031,120932,0,80636,89367,2791,910192,0,153494816,165851,7264,267376,0,578002308,0,01.01.2008 00.00.00,0,23.07.2013 10.33.41,01.01.2007 00.00.00,0,01.01.2008 00.00.00,2008,01.01.2008 00.00.00,4115,01.07.2007 07.09.14,0,01.01.2007 00.00.00,0";
            }
            else if (strCommand.StartsWith(COMMAND_GLP_B_REQ))
            {
                strResult = "GLP_B:10428689,1556840,0,242374,1548382,5545,574221,1,756104268,258188,5935,857247,1,793148232,0,04.02.2013 14.44.48,0,04.02.2013 14.44.43,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70";
            }
            else if (strCommand.StartsWith(COMMAND_LSINFO_REQ))
            {
                strResult = "LSINFO:1,0,4,6420195,4";
            }
            else if (strCommand.StartsWith(COMMAND_RAMP_SET))
            {
                // RAMP: passes through parseCommand, but parseCommand acts only on SERVICE and
                // AN_OUT heads, so this command changes nothing and is simply acknowledged.
                this.parseCommand(strCommand);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SMODE_SET))
            {
                // Mode changes are acknowledged without storing anything.
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SERVICE_SET))
            {
                // SERVICE: and AN_OUT: are split again inside parseCommand, which picks the
                // matching setter from the command head.
                this.parseCommand(strCommand);
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_AN_OUT_SET))
            {
                this.parseCommand(strCommand);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_ON))
            {
                // Matches any command starting with "ON". It turns this device on and sets the
                // parent to idle.
                State = P41SEmulator.SYS_ST_ON;
                this.m_ASM.State = P41SEmulator.ASM_ST_IDLE;
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_OFF))
            {
                // Turns this device off and writes the parent's own off value to its State.
                this.State = SYS_ST_OFF;
                this.m_ASM.State = ASM_ST_OFF;
                strResult = COMMAND_OK;
            }

            else if (strCommand.StartsWith(COMMAND_EVENTS_SET))
            {
                String[] strValues = strCommand.Split(':');
                // The values are applied only if at least EVENT_COUNT fields arrive; otherwise the
                // reply is still OK.
                parseEvents(strValues[1]);
                strResult = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_PRESSURE_REQ))
            {
                // Computes the pressure from the flow at the parent program's elapsed time, the
                // same way composeStatus does, but returns only the pressure.
                strResult = COMMAND_PRESSURE_SET + getCurrentPressure(getCurrentFlow(m_ASM.m_ASM21LProgram.timePassed())).ToString();
            }
            else if (strCommand.StartsWith(COMMAND_GLPTIME_REQ))
            {
                // Constant reply; GLPTIME has no set branch.
                strResult = COMMAND_GLPTIME_SET + "3333";
            }

            // An empty result means no branch matched. The command is logged to the console and
            // the empty string is returned to the caller.
            if (strResult.Length == 0)
            {
                
                Console.WriteLine("------------------------------------------------------------------");
                Console.WriteLine("P41S Unknown command: " + strCommand);
                Console.WriteLine("------------------------------------------------------------------");

            }

            return strResult;
        }

        /// <summary>
        /// Splits on ':' and routes by the head: SERVICE heads go to parseService and AN_OUT heads
        /// go to parseAnOut. Any other head, such as RAMP, leaves all state untouched. The caller
        /// must pass text that contains a colon, because index 1 is read.
        /// </summary>
        private void parseCommand(String strCommand)
        {

            String[] strValues = strCommand.Split(':');
            if (strValues[0].StartsWith(COMMAND_SERVICE))
            {
                parseService(strValues[1]);
            }
            else if (strValues[0].StartsWith(COMMAND_AN_OUT))
            {
                parseAnOut(strValues[1]);
            }
        }

        /// <summary>
        /// Switches this device's state to off whatever arguments arrive; the comma-split fields
        /// are not read.
        /// </summary>
        private void parseStop(String strCommand) 
        {
            strCommand = strCommand.Replace("\r", "");

            String[] strValues = strCommand.Split(',');

            State = P41SEmulator.SYS_ST_OFF;
        }
        /// <summary>
        /// Replaces the whole service block as text; an empty value keeps the previous block.
        /// </summary>
        private void parseService(String strCommand)
        {
           
            if (strCommand.Length > 0)
            {
                m_strService = strCommand.Replace("\r", "");
            }
        }

        /// <summary>
        /// Replaces the analog-output block that AN_OUT? echoes; an empty value keeps the previous
        /// block.
        /// </summary>
        private void parseAnOut(String strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strAnOut = strCommand.Replace("\r", "");
            }
        }
        /// <summary>
        /// Same replace-unless-empty rule as the other block setters.
        /// </summary>
        private void parsePLim(String strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strPLim = strCommand.Replace("\r", "");
            }
        }
        private void parseSmPMax(String strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strSmPMax = strCommand.Replace("\r", "");
            }
        }

        /// <summary>
        /// Stores the purge block verbatim for PURGE? to echo.
        /// </summary>
        private void parsePurge(String strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strPurge = strCommand.Replace("\r", "");
            }
        }

        /// <summary>
        /// Stores the configuration block verbatim for CONFIG? to echo.
        /// </summary>
        private void parseConfig(String strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strConfig = strCommand.Replace("\r", "");
            }
        }

        private void parseSValve(String strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strSValve = strCommand.Replace("\r", "");
            }
        }

        /// <summary>
        /// Needs at least EVENT_COUNT comma-separated integers. Fewer fields leave m_Events
        /// unchanged. Extra fields after the eighth are ignored, so "1,0,0,1,0,0,0,0,9" fills the
        /// eight entries and drops the 9. A non-numeric field throws partway through and leaves the
        /// earlier entries already updated.
        /// </summary>
        private void parseEvents(String strCommand)
        {       
            strCommand = strCommand.Replace("\r", "");

            String[] strEvents = strCommand.Split(',');
          
            if (strEvents.Length < EVENT_COUNT)
            {
                return;
            }

            for (int i = 0; i < m_Events.Length; i++)
            {            
                    m_Events[i] = int.Parse(strEvents[i]);                                                           
            }
                  
        }

        /// <summary>
        /// Reads the parent program's elapsed time, derives the flow from it and then the pressure
        /// from that flow. The reply carries the state, the flow rounded to a whole number, the
        /// pressure and fixed trailing fields. For example, State 1 with flow 1000 gives
        /// "STATUS:1,1000,p,1,0,0,0,0,0,0", where p is between 80 and 99.
        /// </summary>
        private String composeStatus()
        {
            String strStatus = "";

            long lTimePass = this.m_ASM.m_ASM21LProgram.timePassed();
            double dFlow = this.getCurrentFlow(lTimePass);
          
            strStatus = string.Format("STATUS:{0},{1:F0},{2},1,0,0,0,0,0,0", this.State, dFlow, this.getCurrentPressure(dFlow));
         
            return strStatus;
        }

        /// <summary>
        /// Returns 0 when the flow is zero, when this device is off, or when the parent is in
        /// standby. In every other case the pressure is 9% of the flow plus random noise, truncated
        /// to an integer.
        /// </summary>
        private int getCurrentPressure(double dFlow)
        {
         
            if (dFlow == ((double)(0)) || P41SEmulator.SYS_ST_OFF == this.State || ASM_ST_STANDBY == m_ASM.State)
            {
                return 0;
            }

            // random.Next(2*flow) lies in 0..2*flow-1, so after subtracting the flow the noise
            // ranges from -flow to flow-1 before the division by 100. At flow 1000 the base
            // pressure is 90 and the noise is between -10 and 9.99, so the result is between 80
            // and 99. A flow below 1 gives Next(0), which returns 0.
            Random random = new Random();
            double dRandom = ((double)random.Next((int)dFlow * 2)) - dFlow;
            double dPressure = dFlow * 0.09 + dRandom / 100;
            // Clamps the result so that noise on a small flow never yields a negative pressure.
            if (dPressure < 0)
            {
                dPressure = 0;
            }
            return (int)dPressure;
        }

        /// <summary>
        /// Returns the stored m_iFlow when the parent program is not running or is on its last
        /// line. Otherwise the flow is interpolated linearly, in program time, between the previous
        /// and current program lines in this device's column m_iPos.
        /// </summary>
        private double getCurrentFlow(long lRunTime)
        {
            if (!m_ASM.m_ASM21LProgram.isRunning() || m_ASM.m_ASM21LProgram.isLastLine())
            {
                return m_iFlow;
            }
            double dFlow = 0;

            ASM21LEmulator.ASM21LProgram.ProgramLineASM21L currentLine = m_ASM.m_ASM21LProgram.getCurrentLine();
            ASM21LEmulator.ASM21LProgram.ProgramLineASM21L previousLine = m_ASM.m_ASM21LProgram.getPreviousLine();

            // Without a previous line, or when both lines share the same time, there is nothing to
            // interpolate across; returning the current value also avoids dividing by zero.
            if ((previousLine == null) || ((currentLine.m_lRunTimeMs - previousLine.m_lRunTimeMs) == 0))
            {
                return currentLine.m_iProgramValue[this.m_iPos];
            }

            // Caps the time at the current line's time, so late polling holds the current line's
            // value instead of extrapolating past it.
            if (lRunTime > currentLine.m_lRunTimeMs)
            {
                lRunTime = currentLine.m_lRunTimeMs;
            }

            // Example: previous line at 0 ms with value 0, current line at 10000 ms with value
            // 1000, and run time 2500 ms gives 0 + 2500*1000/10000 = 250.
            dFlow = (previousLine.m_iProgramValue[this.m_iPos] + (((lRunTime) - previousLine.m_lRunTimeMs))  * (currentLine.m_iProgramValue[this.m_iPos] - previousLine.m_iProgramValue[this.m_iPos]) / (currentLine.m_lRunTimeMs - previousLine.m_lRunTimeMs));
          
            return dFlow;
        }

        /// <summary>
        /// Mode 1 turns the device off and zeroes the stored flow. Any other mode turns it on and
        /// keeps the current flow.
        /// </summary>
        public override void stopCommand(int mode){
            if (mode == 1) {
                this.State = SYS_ST_OFF;
                this.m_iFlow = 0;
            } else { 
                this.State = P41SEmulator.SYS_ST_ON;
            }
        }


    }
}
