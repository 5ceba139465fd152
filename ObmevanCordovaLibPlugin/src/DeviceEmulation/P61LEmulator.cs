/*
 * Emulates a pump controller that speaks a text protocol. GetAnswer takes one command line and
 * strips carriage returns. It then runs the first branch whose prefix matches, updates the
 * emulator's fields and returns the reply text. The reply is "OK" for setters and for anything not
 * recognised. Some setters store their comma-separated value verbatim so the matching query can
 * echo it back. Others parse the value into the flow, gradient and event fields. Program lines
 * sent with TT_SET: collect in the nested P61LProgram, which UNHOLD starts and STOP: stops, and
 * STATUS? replies interpolate flow and gradient from those lines while a program runs.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    /// <summary>
    /// Torretia P61L HPLC pump emulator
    /// </summary>
    public class P61LEmulator : BaseEmulator
    {

        /// <summary>
        /// System states
        /// </summary>
        static readonly int EVENT_COUNT = 8;
        /// <summary>
        /// State codes assigned to the inherited State property and sent as the second field of
        /// every STATUS reply.
        /// </summary>
        static readonly int SYS_ST_INITIALIZING = 0;
        static readonly int SYS_ST_OFF = 1;
        static readonly int SYS_ST_IDLE = 2;
        static readonly int SYS_ST_RUN = 3;
        static readonly int SYS_ST_HOLD = 4;
        static readonly int SYS_ST_PURGE = 5;
        static readonly int SYS_ST_STANDBY = 6;
        static readonly int SYS_ST_FAILED = 8;
        static readonly int SYS_ST_RUNATEND = 9;
        static readonly int SYS_ST_EQUIL = 10;

        // Commands
        readonly string COMMAND_REMOTE_SET = "REMOTE:";
        /// <summary>
        /// Prefixes matched with StartsWith in GetAnswer. Names ending in "?" are queries and names
        /// ending in ":" carry a value after the colon. The bare COMMAND_SERVICE, COMMAND_AN_OUT
        /// and COMMAND_RAMP are matched only in parseCommand, to route a setter that GetAnswer has
        /// already picked.
        /// </summary>
        readonly string COMMAND_REMOTE_REQ = "REMOTE?";
        readonly string COMMAND_STATUS_REQ = "STATUS?";
        readonly string COMMAND_SERVICE = "SERVICE";
        readonly string COMMAND_SERVICE_REQ = "SERVICE?";
        readonly string COMMAND_SERVICE_SET = "SERVICE:";
        readonly string COMMAND_PURGE_REQ = "PURGE?";
        readonly string COMMAND_PURGE_SET = "PURGE:";
        readonly string COMMAND_PLIM_REQ = "PLIM?";
        readonly string COMMAND_PLIM_SET = "PLIM:";
        readonly string COMMAND_COMPR_REQ = "COMPR?";
        readonly string COMMAND_COMPR_SET = "COMPR:";
        readonly string COMMAND_COMPR_B_REQ = "COMPR_B?";
        readonly string COMMAND_COMPR_B_SET = "COMPR_B:";
        readonly string COMMAND_SM_PMAX_REQ = "SM_PMAX?";
        readonly string COMMAND_SM_PMAX_SET = "SM_PMAX:";
        readonly string COMMAND_FLIM_REQ = "FLIM?";
        readonly string COMMAND_FLIM_SET = "FLIM:";
        readonly string COMMAND_HEAD_REQ = "HEAD?";
        readonly string COMMAND_HEAD_B_REQ = "HEAD_B?";
        readonly string COMMAND_SVALVE_REQ = "SVALVE?";
        readonly string COMMAND_SVALVE_SET = "SVALVE:";
        readonly string COMMAND_AN_OUT_REQ = "AN_OUT?";
        readonly string COMMAND_AN_OUT_SET = "AN_OUT:";
        readonly string COMMAND_AN_OUT = "AN_OUT";
        readonly string COMMAND_LS_REQ = "LS?";
        readonly string COMMAND_PRESNC_REQ = "PRESNC?";
        readonly string COMMAND_LOCAL = "LOCAL";
        readonly string COMMAND_OK = "OK";
        readonly string COMMAND_GLP_REQ = "GLP?";
        readonly string COMMAND_GLP_B_REQ = "GLP_B?";
        readonly string COMMAND_HEAD_PAR = "HEAD_PAR?";
        readonly string COMMAND_HEAD_PAR_B = "HEAD_PAR_B?";
        readonly string COMMAND_RFID = "RFID?";
        readonly string COMMAND_RFID_B = "RFID_B?";
        readonly string COMMAND_LSINFO_REQ = "LSINFO?";
        readonly string COMMAND_RAMP_SET = "RAMP:";
        readonly string COMMAND_RAMP = "RAMP";
        readonly string COMMAND_SMODE_SET = "SM:";
        readonly string COMMAND_SHUTDOWN = "SHUTDOWN";
        readonly string COMMAND_POWERUP = "POWERUP";
        readonly string COMMAND_TT_SET = "TT_SET:";
        readonly string COMMAND_START_SET = "START:";
        readonly string COMMAND_STOP_SET = "STOP:";
        readonly string COMMAND_UNHOLD = "UNHOLD";
        readonly string COMMAND_CONFIG_SET = "CONFIG:";
        readonly string COMMAND_CONFIG_REQ = "CONFIG?";
        readonly string COMMAND_EVENTS_SET = "EVENTS:";
        readonly string COMMAND_UNITS_SET = "UNITS:";
        readonly string COMMAND_COMP_OPT_SET = "COMP_OPT:";
        

        /// <summary>
        /// Current event outputs, eight entries to match EVENT_COUNT. RAMP:, EVENTS: and
        /// changeStatusToNextLine overwrite them, and they are reported as STATUS fields 8 to 15.
        /// </summary>
        private int[] m_Events = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
        /// <summary>
        /// Gradient for four channels, used whenever no program line is being interpolated. RAMP:
        /// and the last program line set it, and getCurrentGradient falls back to it.
        /// </summary>
        private int[] m_Gradient = new int[4] { 1000, 0, 0, 0 };

        private int m_iFlow = 0;

        /// <summary>
        /// Construction time in milliseconds, since one DateTime tick is 100 ns. composeStatus
        /// reports the time elapsed since this moment as its first field.
        /// </summary>
        private long m_lStart = DateTime.Now.Ticks / 10000;

        /// <summary>
        /// Created in the constructor with a back-reference to this emulator, so program lines can
        /// write m_iFlow, m_Gradient, m_Events and State directly.
        /// </summary>
        private P61LProgram m_P61LProgram;

        /// <summary>
        /// Stored query replies, each the raw comma-separated text after the colon. The matching
        /// setter replaces the text, and the query echoes it without checking field counts.
        /// SERVICE? also patches some fields of m_strService in place before answering.
        /// </summary>
        private string m_strService = "1,115200,1,2130706433,4278190080,2130706433,10011,15,25,30,1000,5,1,2,17696,0,44591,70600,0,2,1,1,0,0,7,5,0,0,70000,100,100,10000,460,340,1000,35000,2,11,1,0,1,1,1,30,1,5,25,50,100,0,0";
        private string m_strAnOut = "7,5,0,100";
        private string m_strPLim = "0,70000";
        private string m_strSmPMax = "0,90,9000,0";
        private string m_strPurge = "2000,0,1000,0,0,5000,1";
        private string m_strConfig = "2,10000,3,0,1,1,0,0,0";
        private string m_strSValve = "0,0";
        private string m_strComprA = "460,340,7895,6368,7895,6368,7895,6368";
        private string m_strComprB = "960,1230,7895,6368,7895,6368,7895,6368";
        private string m_strFlim = "0,10000,15000,30000";

        /// <summary>
        /// Starts in OFF with a fresh program object. The port passed to the base also ends the
        /// serial number.
        /// </summary>
        public P61LEmulator(int port)
            : base(port)
        {
            m_P61LProgram = new P61LProgram(this);
            State = SYS_ST_OFF;
        }

        public override string GetSerialNumber()
        {
            // A fixed prefix followed by m_iPort, so emulators on different ports report different
            // serials; port 5 gives "FAM14115".
            return "FAM1411" + m_iPort.ToString();
        }

        public override string GetIdentify()
        {
            // Only the embedded serial number varies; every other field of the reply is constant.
            return "IDENTIFY:1,Torretia,P61L," + GetSerialNumber() + ",0,2,2,1,10000,3,FAP141100001";
        }

        public override bool UseAnswerPrefix()
        {
            return true;
        }

        public override string GetAnswerEx(string strCommand)
        {
            // A STATUS? request through this entry point gets an empty reply instead of a composed
            // status. Every other command is answered by GetAnswer.
            if (strCommand == COMMAND_STATUS_REQ)
            {
                return "";
            }
            else
            {
                return GetAnswer(strCommand);
            }
        }

        public override string GetAnswer(string strCommand)
        {
            string strRet = "";
            // Carriage returns are removed first, so the prefix checks and the values taken with
            // Split(':') below carry no trailing "\r".
            strCommand = strCommand.Replace("\r", "");

            // Branches are tested in order and the first matching StartsWith wins. A prefix that
            // begins a longer prefix would therefore have to come after it. With the current
            // strings, each query and its setter differ in their last character, so each reaches
            // its own branch.
            if (strCommand.StartsWith(COMMAND_UNITS_SET) ||
                strCommand.StartsWith(COMMAND_COMP_OPT_SET))
            {
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_REMOTE_SET))
            {
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_REMOTE_REQ))
            {
                strRet = "REMOTE:1";
            }
            else if (strCommand.StartsWith(COMMAND_LOCAL))
            {
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_STATUS_REQ))
            {
                // The status is built fresh on each request from the stored fields and the running
                // program, so two polls can differ in time, flow and pressure.
                strRet = composeStatus();
            }
            else if (strCommand.StartsWith(COMMAND_SERVICE_REQ))
            {
                // Fields 3 and 5 get the address, field 6 the port, and fields 32 and 33 the first
                // two compression A values. The stored service string must therefore have at least
                // 34 fields and m_strComprA at least two, or the indexing throws.
                string[] strService = m_strService.Split(',');
                string[] strComprA = m_strComprA.Split(',');
                strService[3] = m_lAddress.ToString();
                strService[5] = m_lAddress.ToString();
                strService[6] = m_iPort.ToString();
                strService[32] = strComprA[0];
                strService[33] = strComprA[1];

                // The patched fields are joined back with commas, the trailing comma is cut, and
                // the result is stored in m_strService. The patch therefore persists for later
                // SERVICE? replies until SERVICE: replaces the string.
                StringBuilder sbService = new StringBuilder();
                for (int i=0; i<strService.Length; i++)
                {
                    sbService.Append(strService[i]);
                    sbService.Append(',');
                }
                m_strService = sbService.ToString();
                m_strService = m_strService.Substring(0, m_strService.Length - 1);

                strRet =  COMMAND_SERVICE_SET + m_strService;
            }
            else if (strCommand.StartsWith(COMMAND_CONFIG_REQ))
            {
                strRet = COMMAND_CONFIG_SET + m_strConfig;
            }
            else if (strCommand.StartsWith(COMMAND_CONFIG_SET))
            {
                // Split(':') keeps only the text between the first and second colon. The matched
                // prefix itself ends in a colon, so strParts[1] always exists, at worst empty, and
                // the parse setters then keep the old value.
                string[] strParts = strCommand.Split(':');
                parseConfig(strParts[1]);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_PURGE_REQ))
            {
                strRet = COMMAND_PURGE_SET + m_strPurge;
            }
            else if (strCommand.StartsWith(COMMAND_PURGE_SET))
            {
                // If the first purge field is not an integer, Int32.Parse throws inside parsePurge
                // before State changes. Otherwise State becomes PURGE whether or not a program is
                // running.
                string[] strParts = strCommand.Split(':');
                parsePurge(strParts[1]);
                State = SYS_ST_PURGE;
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_PLIM_REQ))
            {
                strRet = COMMAND_PLIM_SET + m_strPLim;
            }
            else if (strCommand.StartsWith(COMMAND_PLIM_SET))
            {
                string[] strParts = strCommand.Split(':');
                parsePLim(strParts[1]);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_COMPR_REQ))
            {
                strRet = COMMAND_COMPR_SET + m_strComprA;
            }
            else if (strCommand.StartsWith(COMMAND_COMPR_SET))
            {
                string[] strParts = strCommand.Split(':');
                // Unlike the parse setters, the compression strings are stored exactly as given,
                // even when empty. SERVICE? later reads two fields from m_strComprA.
                m_strComprA = strParts[1];
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_COMPR_B_REQ))
            {
                strRet = COMMAND_COMPR_B_SET + m_strComprB;
            }
            else if (strCommand.StartsWith(COMMAND_COMPR_B_SET))
            {
                string[] strParts = strCommand.Split(':');
                m_strComprB = strParts[1];
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SM_PMAX_REQ))
            {
                strRet = COMMAND_SM_PMAX_SET + m_strSmPMax;
            }
            else if (strCommand.StartsWith(COMMAND_SM_PMAX_SET))
            {
                string[] strParts = strCommand.Split(':');
                parseSmPMax(strParts[1]);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_FLIM_REQ))
            {
                strRet = COMMAND_FLIM_SET + m_strFlim;
            }
            else if (strCommand.StartsWith(COMMAND_FLIM_SET))
            {
                string[] strParts = strCommand.Split(':');
                parseFLim(strParts[1]);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_HEAD_REQ))
            {
                // The head, LS, PRESNC, GLP, LSINFO, HEAD_PAR and RFID queries answer with
                // constant text that no setter changes.
                strRet = "HEAD:10000,3,0,70000,PFA130500001";
            }
            else if (strCommand.StartsWith(COMMAND_HEAD_B_REQ))
            {
                strRet = "HEAD_B:10000,3,0,70000,PFA130600004";
            }
            else if (strCommand.StartsWith(COMMAND_SVALVE_REQ))
            {
                strRet = COMMAND_SVALVE_SET + m_strSValve;
            }
            else if (strCommand.StartsWith(COMMAND_SVALVE_SET))
            {
                // The valve string set here also feeds the last STATUS field through
                // getCurrentValves.
                string[] strParts = strCommand.Split(':');
                parseSValve(strParts[1]);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_AN_OUT_REQ))
            {
                strRet = COMMAND_AN_OUT_SET + m_strAnOut;
            }
            else if (strCommand.StartsWith(COMMAND_LS_REQ))
            {
                strRet = "LS:2155,0";
            }
            else if (strCommand.StartsWith(COMMAND_PRESNC_REQ))
            {
                strRet = "PRESNC:10,10";
            }
            else if (strCommand.StartsWith(COMMAND_GLP_REQ))
            {
                strRet = "GLP:2218031,120932,0,80636,89367,2791,910192,0,153494816,165851,7264,267376,0,578002308,0,01.01.2008 00.00.00,0,23.07.2013 10.33.41,01.01.2007 00.00.00,0,01.01.2008 00.00.00,2008,01.01.2008 00.00.00,4115,01.07.2007 07.09.14,0,01.01.2007 00.00.00,0";
            }
            else if (strCommand.StartsWith(COMMAND_GLP_B_REQ))
            {
                strRet = "GLP_B:10428689,1556840,0,242374,1548382,5545,574221,1,756104268,258188,5935,857247,1,793148232,0,04.02.2013 14.44.48,0,04.02.2013 14.44.43,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70,01.01.2008 00.00.00,70";
            }
            else if (strCommand.StartsWith(COMMAND_LSINFO_REQ))
            {
                strRet = "LSINFO:1,0,4,6420195,4";
            }
            else if (strCommand.StartsWith(COMMAND_RAMP_SET))
            {
                // RAMP:, SERVICE: and AN_OUT: go through parseCommand, which passes the text after
                // the first colon to the matching parser.
                parseCommand(strCommand);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SMODE_SET))
            {
                // SM: is acknowledged without changing any state.
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SERVICE_SET))
            {
                parseCommand(strCommand);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_AN_OUT_SET))
            {
                parseCommand(strCommand);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SHUTDOWN))
            {
                // STANDBY makes getCurrentFlow and getCurrentPressure report 0 while m_iFlow keeps
                // its value. POWERUP then returns to OFF without restoring anything.
                State = SYS_ST_STANDBY;
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_POWERUP))
            {
                State = SYS_ST_OFF;
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_UNHOLD))
            {
                // In this code RUN is reached only here. START: only sets HOLD and does not start
                // the program.
                m_P61LProgram.start();
                State = SYS_ST_RUN;
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_START_SET))
            {
                State = SYS_ST_HOLD;
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_STOP_SET))
            {
                // The program is stopped first, then parseStop chooses the resulting state from
                // the stop fields.
                if (m_P61LProgram.isRunning())
                {
                    m_P61LProgram.stop();
                }
                parseStop(strCommand);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_TT_SET))
            {
                string[] strParts = strCommand.Split(':');
                // Each TT_SET: appends one program line. A line with too few fields is ignored but
                // still answered with OK, while a non-numeric field throws from Int32.Parse.
                m_P61LProgram.parseProgramLine(strParts[1]);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_EVENTS_SET))
            {
                string[] strParts = strCommand.Split(':');
                parseEvents(strParts[1]);
                strRet = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_HEAD_PAR))
            {
                strRet = "HEAD_PAR:10000,0,12149,70000,17205,1000,PFB141300005,5000,70000,5100,40000,EHB40";
            }
            else if (strCommand.StartsWith(COMMAND_HEAD_PAR_B))
            {
                strRet = "HEAD_PAR_B:10000,0,12149,70000,17205,1000,PFB141300005,5000,70000,5100,40000,EHB40";
            }
            else if (strCommand.StartsWith(COMMAND_RFID))
            {
                strRet = "RFID:3,0,4";
            }
            else if (strCommand.StartsWith(COMMAND_RFID_B))
            {
                strRet = "RFID_B?:3,0,4";
            }


            // Every branch above sets a nonempty reply, so this runs only for a command that no
            // branch matched. Such a command is logged to the console and still answered with OK.
            if (strRet.Length==0)
            {
                Console.WriteLine("------------------------------------------------------------------");
                Console.WriteLine("P61L Unknown command: " + strCommand);
                Console.WriteLine("------------------------------------------------------------------");
                strRet = COMMAND_OK;
            }

            return strRet;
        }



        //*************************************************************
        //  Setter functions
        //*************************************************************
        private void parseCommand(string strCommand)
        {
            // The text before the first colon picks the parser. The three checks are independent,
            // but none of RAMP, SERVICE or AN_OUT begins another, so at most one parser runs.
            string[] strParts = strCommand.Split(':');

            if (strParts[0].StartsWith(COMMAND_RAMP))
            {
                parseRamp(strParts[1]);
            }

            if (strParts[0].StartsWith(COMMAND_SERVICE))
            {
                parseService(strParts[1]);
            }

            if (strParts[0].StartsWith(COMMAND_AN_OUT))
            {
                parseAnOut(strParts[1]);
            }
        }

        /// <summary>
        /// Field 1 is the flow, and a positive flow means IDLE, zero or negative means OFF; the
        /// gradient follows in fields 2-5 and the events in 6-13. The string must have at least 14
        /// fields, or Int32.Parse or the index throws. A bad field can leave flow and state already
        /// changed while gradient and events are only partly updated.
        /// </summary>
        private void parseRamp(string strCommand)
        {
            string[] strRamp = strCommand.Split(',');
            // Field 0 is never read. For "0,1500,600,400,0,0,1,0,0,0,0,0,0,0" the flow becomes
            // 1500, the state IDLE, the gradient 600,400,0,0, and only the first event is set to
            // 1.
            m_iFlow = Int32.Parse(strRamp[1]);
            if (m_iFlow > 0)
            {
                State = SYS_ST_IDLE;
            }
            else
            {
                State = SYS_ST_OFF;            
            }

            for (int i = 0; i < m_Gradient.Length; i++)
            {
                m_Gradient[i] = Int32.Parse(strRamp[2 + i]);
            }

            for (int i = 0; i < m_Events.Length; i++)
            {
                m_Events[i] = Int32.Parse(strRamp[6 + i]);
            }
        }

        private void parseStop(string strCommand)
        {
            // Expects "STOP:a,b" with at least two comma fields. Shorter input returns without
            // changing State, although the caller has already stopped the program.
            strCommand = strCommand.Replace("\r", "");

            // List[1..n]
            string[] strParts = strCommand.Split(':');
            
            // List[0..n]
            if (strParts.Length < 2)
            {
                return;
            }

            strParts = strParts[1].Split(',');
            if (strParts.Length < 2)
            {
                return;
            }

            // stop pump?
            if (strParts[0] == "1") 
            {
                // P61L emulator specific
                State = SYS_ST_OFF;
                m_iFlow = 0;
                return;
            }

            // hard stop of program lines?
            if (m_iFlow != 0)
            {
                // Without the stop flag the flow is kept. A nonzero flow returns to IDLE, while a
                // zero flow leaves State as it was; RUN stays RUN after "STOP:0,0" when m_iFlow is
                // 0.
                State = SYS_ST_IDLE;
            }
        }

        private void parseService(string strCommand)
        {
            // The value-only setters share one rule: an empty value keeps the previous string,
            // otherwise the value minus carriage returns is stored. The matching query echoes it
            // later unchecked.
            if (strCommand.Length > 0)
            {
                m_strService = strCommand.Replace("\r", "");
            }
        }

        private void parseAnOut(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strAnOut = strCommand.Replace("\r", "");
            }
        }

        private void parsePLim(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strPLim = strCommand.Replace("\r", "");
            }
        }

        private void parseSmPMax(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strSmPMax = strCommand.Replace("\r", "");
            }
        }

        private void parseFLim(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strFlim = strCommand.Replace("\r", "");
            }
        }

        private void parsePurge(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strPurge = strCommand.Replace("\r", "");
                string[] strPurge = strCommand.Split(',');
                // The first purge field also becomes m_iFlow. A non-integer there throws after
                // m_strPurge has already been replaced.
                m_iFlow = Int32.Parse(strPurge[0]);
            }
        }

        private void parseConfig(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strConfig = strCommand.Replace("\r", "");
            }
        }

        private void parseSValve(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strSValve = strCommand.Replace("\r", "");
            }
        }

        private void parseEvents(string strCommand)
        {
            strCommand = strCommand.Replace("\r", "");
            string[] strEvents = strCommand.Split(',');
            // Needs at least eight fields; fewer leaves every event unchanged, and fields past the
            // eighth are ignored. A non-integer field throws partway through, leaving the earlier
            // events already updated.
            if (strEvents.Length < EVENT_COUNT)
            {
                return;
            }

            for (int i = 0; i < m_Events.Length; i++)
            {
                m_Events[i] = Int32.Parse(strEvents[i]);
            }
        }
       
        //*************************************************************
        //  Composers
        //*************************************************************
        private string composeStatus()
        {
            string strStatus = "";

            DateTime timeNow = DateTime.Now;
            // Ticks divided by 10000 give milliseconds, so 2.5 s after construction the first
            // field reads 2500.
            long lTimeNow = timeNow.Ticks / 10000 - m_lStart;
            // One run time value drives both the flow and gradient interpolation, so within one
            // reply they describe the same instant.
            long lRunTime = m_P61LProgram.timePassed();
            double dFlow = getCurrentFlow(lRunTime);
            int iValves = getCurrentValves();

            // The literal zeros are fixed fields. F0 prints the double flow rounded to a whole
            // number, and on the integer gradients it simply prints the integer.
            strStatus = string.Format("STATUS:{0},{1},0,{2},{3:F0},{4:F0},{5:F0},{6:F0},{7:F0},{8},{9},{10},{11},{12},{13},{14},{15},{16},0,0,{17},0",
                                 /*0*/    lTimeNow,
                                 /*1*/    State,
                                 /*2*/    lRunTime,
                                 /*3*/    dFlow,
                                 /*4*/    getCurrentGradient(lRunTime, 0),
                                 /*5*/    getCurrentGradient(lRunTime, 1),
                                 /*6*/    getCurrentGradient(lRunTime, 2),
                                 /*7*/    getCurrentGradient(lRunTime, 3),
                                 /*8*/    m_Events[0],
                                 /*9*/    m_Events[1],
                                 /*10*/    m_Events[2],
                                 /*11*/    m_Events[3],
                                 /*12*/    m_Events[4],
                                 /*13*/    m_Events[5],
                                 /*14*/    m_Events[6],
                                 /*15*/    m_Events[7],
                                 /*16*/    getCurrentPressure(dFlow),
                                 /*17*/    iValves
                                 );

            return strStatus;
        }

        private int	getCurrentPressure(double dFlow)
	    {
		    // Pressure is zero with no flow or in OFF or STANDBY. Otherwise it is about six times
		    // the flow with a random spread, and it is not stored between calls.
		    if (dFlow == 0.0 || SYS_ST_OFF == State || SYS_ST_STANDBY == State)
		    {
			    return 0;
		    }

            Random rdm = new Random();
            // Next returns 0 to flow minus 1, so the offset runs from minus half the flow to just
            // under plus half. For flow 1000 the result lies between 5500 and 6499. A flow below 1
            // truncates to Next(0), which returns 0.
            double deltaCounter = rdm.Next((Int32)dFlow) - dFlow / 2;
            double dRet = dFlow * 6.0 + deltaCounter;
            if (dRet < 0.0)
                dRet = 0.0;

		    return (int) dRet;
	    }

        private double getCurrentFlow(long lRunTime)
        {
            // STANDBY forces zero flow even while a program is running.
            if (SYS_ST_STANDBY==State)
            {
                return 0;
            }

	        // With no running program, or on the last line, the stored m_iFlow applies;
	        // changeStatusToNextLine sets it to the last line's flow.
	        if (!m_P61LProgram.isRunning() || m_P61LProgram.isLastLine())
	        {
		        return m_iFlow;
	        }

	        double dRet = 0.0;
	        P61LProgram.ProgramLineP61L pLine = m_P61LProgram.getCurrentLine();
            P61LProgram.ProgramLineP61L ppLine = m_P61LProgram.getPreviousLine();

	        // With no previous line, or two lines at the same time, there is no ramp. The current
	        // line's flow is used directly, which also avoids dividing by zero.
	        if (ppLine == null || pLine.m_lRunTimeMs - ppLine.m_lRunTimeMs == 0)
	        {
	        	return pLine.m_iFlow;
	        }
 
	        // The run time is capped at the current line's time, so the flow never goes past that
	        // line's target.
	        if (lRunTime > pLine.m_lRunTimeMs)
	        {
		        lRunTime = pLine.m_lRunTimeMs;
	        }

	        // Linear interpolation done in long integer arithmetic and only then cast to double,
	        // so the fraction truncates. With the previous line at 0 ms and 1000 and the current
	        // at 60000 ms and 2000, run time 30000 gives 1000 + 30000*1000/60000 = 1500, but a
	        // target of 1001 gives 1000.
	        dRet = (double) (ppLine.m_iFlow + (lRunTime - ppLine.m_lRunTimeMs) * (pLine.m_iFlow - ppLine.m_iFlow)/(pLine.m_lRunTimeMs - ppLine.m_lRunTimeMs));

	        return dRet;
        }

        private int	getCurrentGradient(long lRunTime, int iChannel)
        {
            // Chooses a case the way getCurrentFlow does, but has no STANDBY check and does not
            // cap the run time. The result is instead clamped to 0..1000.
            if (!m_P61LProgram.isRunning() || m_P61LProgram.isLastLine())
	        {
		        return m_Gradient[iChannel];
	        }

	        double dRet = 0.0;
	        P61LProgram.ProgramLineP61L pLine = m_P61LProgram.getCurrentLine();
            P61LProgram.ProgramLineP61L ppLine = m_P61LProgram.getPreviousLine();

	        if (ppLine == null || pLine.m_lRunTimeMs - ppLine.m_lRunTimeMs == 0)
	        {
	        	return pLine.m_Gradient[iChannel];
	        }

	        // A channel going from 200 at 0 ms to 800 at 10000 ms gives 500 at 5000 ms. A run time
	        // past the current line extrapolates and is then limited by the clamp below.
	        dRet = (double) (ppLine.m_Gradient[iChannel] + (lRunTime - ppLine.m_lRunTimeMs) * (pLine.m_Gradient[iChannel] - ppLine.m_Gradient[iChannel]) / (pLine.m_lRunTimeMs - ppLine.m_lRunTimeMs));

	        if (dRet>1000.0)
		        dRet = 1000.0;

	        if (dRet<0.0)
		        dRet = 0.0;

	        return (int) dRet;
        }

        private int getCurrentValves()
        {
            // Valve A is the low bit and valve B counts twice, so "1,1" gives 3 and "0,1" gives 2.
            // A string that does not have exactly two fields, or has a field that is not a short,
            // reports 0.
            string[] strValves = m_strSValve.Split(',');
            if (strValves.Length != 2)
            {
                return 0;
            }

            short iValveA = 0;
            short iValveB = 0;

            if (Int16.TryParse(strValves[0], out iValveA) &&
                Int16.TryParse(strValves[1], out iValveB))
            {
                return iValveA + 2*iValveB;
            }

            return 0;
        }

        //*************************************************************
        // Derived P61L program class
        //*************************************************************
        private class P61LProgram : ProgramEmulator
        {
            /// <summary>
            /// Lets the nested class push line values into the emulator's private fields, which C#
            /// allows a nested type to access.
            /// </summary>
            P61LEmulator m_P61LEmul;

            public P61LProgram(P61LEmulator emul)
                : base()
            {
                m_P61LEmul = emul;
            }

            public void parseProgramLine(string strLine)
            {
                strLine = strLine.Replace("\r", "");
                string[] strTTLine = strLine.Split(',');
                // At least 16 fields are required, but only fields 0 to 14 are read. They are the
                // line number, the run time in ms, the flow, four gradient values in fields 3 to 6
                // and eight events in fields 7 to 14. Fields from 15 on are ignored.
                if (strTTLine.Length < (2 + EVENT_COUNT + 4 + 2))
                {
                    return;                 
                }

                ProgramLineP61L pLine = new ProgramLineP61L(EVENT_COUNT);
                pLine.m_iNumber = Int32.Parse(strTTLine[0]);
                pLine.m_lRunTimeMs = long.Parse(strTTLine[1]);
                pLine.m_iFlow = Int32.Parse(strTTLine[2]);
                for (int i = 0; i < 4; i++)
                {
                    pLine.m_Gradient[i] = Int32.Parse(strTTLine[3 + i]);
                }
                for (int i = 0; i < EVENT_COUNT; i++)
                {
                    pLine.m_Events[i] = Int32.Parse(strTTLine[7 + i]);
                }

                if (pLine.m_iNumber == 0)
                {
                    // Initial flow
                    m_P61LEmul.m_iFlow = pLine.m_iFlow;
                }

                addLine(pLine);
            }

            public ProgramLineP61L getCurrentLine()
            {
                // The cast holds for lines added here, since parseProgramLine passes only
                // ProgramLineP61L objects to addLine.
                return (ProgramLineP61L)m_Program[m_iCurrentLine];
            }

            public ProgramLineP61L getPreviousLine()
            {

                // The first line has no predecessor. getCurrentFlow and getCurrentGradient then
                // use the current line's values without interpolating.
                if (m_iCurrentLine > 0)
                {
                    return (ProgramLineP61L)m_Program[m_iCurrentLine - 1];
                }
                else
                {
                    return null;
                }
            }

            public override void changeStatusToNextLine(bool bLastOne)
            {
                // Events step straight to the current line's values, while flow and gradient are
                // left to interpolation. Only on the last line are flow and gradient copied into
                // the emulator together with IDLE, since isLastLine makes STATUS fall back to
                // those stored fields.
                ProgramLineP61L pLine = getCurrentLine();
                for (int i = 0; i < EVENT_COUNT; i++)
                {
                    m_P61LEmul.m_Events[i] = pLine.m_Events[i];
                }
                if (bLastOne)
                {
                    m_P61LEmul.State = SYS_ST_IDLE;
                    m_P61LEmul.m_iFlow = pLine.m_iFlow;
                    for (int i = 0; i < m_P61LEmul.m_Gradient.Length; i++)
                    {
                        m_P61LEmul.m_Gradient[i] = pLine.m_Gradient[i];
                    }
                }
            }

            public class ProgramLineP61L : ProgramLineBase
            {
                /// <summary>
                /// These values are on the same scales as the emulator's m_iFlow and m_Gradient,
                /// which interpolation blends between consecutive lines.
                /// </summary>
                public int m_iFlow = 0;
                public int[] m_Gradient = new int[4] { 0, 0, 0, 0 };

                public ProgramLineP61L(int iEventCount)
                    : base(iEventCount)
                {                     
                }
            }
        }
    }
}
