/*
 * Emulates a UVD21S detector attached as a sub-device of an ASM21L emulator. GetAnswer matches
 * each command by prefix, updates fields and returns the reply text, or an empty string, logged to
 * the console, for anything unknown. All device state lives in static fields, so every instance
 * shares one wavelength, signal, state, lamp state, event set and service string. There is no
 * program or data stream: START:, UNHOLD and STOP: only change the state code. The signal is a
 * random walk that each status reply advances and SIGNAL? reads back.
 */
using System;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    public class UVD21SEmulator : BaseSubEmulator
    {
        /// <summary>
        /// The identify reply is a fixed string, so unlike GetSerialNumber it does not vary with
        /// the port.
        /// </summary>
        public static readonly string RESPONSE_IDENTIFY = "IDENTIFY:2,Torretia,UVD21S,FOD141200001,2,2";

        /// <summary>
        /// Number of event values stored, and the minimum count parseEvents accepts.
        /// </summary>
        private static readonly int EVENT_COUNT = 4;

        #region LampState
        private static readonly int LAMP_ST_OFF = 0;
        private static readonly int LAMP_ST_ON = 1;
        private static readonly int LAMP_ST_NP = 3;
        #endregion

        #region State
        /// <summary>
        /// State codes reported as the second STATUS field; the commands here set only OFF, IDLE,
        /// RUN, HOLD and STANDBY.
        /// </summary>
        private static readonly int SYS_ST_INITIALIZING = 0;
        private static readonly int SYS_ST_OFF = 1;
        private static readonly int SYS_ST_PRE_TO_CALIBR = 2;
        private static readonly int SYS_ST_WL_CALIBRATE = 3;
        private static readonly int SYS_ST_IDLE = 4;
        private static readonly int SYS_ST_RUN = 5;
        private static readonly int SYS_ST_HOLD = 6;
        private static readonly int SYS_ST_STANDBY = 7;
        private static readonly int SYS_ST_FAILED = 8;
        private static readonly int SYS_ST_RUNATEND = 9;
        private static readonly int SYS_ST_FILTER_CAL = 10;
        #endregion

        #region Commands
        /// <summary>
        /// Command prefixes matched with StartsWith in GetAnswer; '?' marks a query, and ':' a
        /// value that follows.
        /// </summary>
        private static readonly string COMMAND_LOCAL = "LOCAL";
        private static readonly string COMMAND_OK = "OK";
        private static readonly string COMMAND_REMOTE_SET = "REMOTE:";
        private static readonly string COMMAND_REMOTE_REQ = "REMOTE?";
        private static readonly string COMMAND_STATUS_REQ = "STATUS?";
        private static readonly string COMMAND_SERVICE = "SERVICE";
        private static readonly string COMMAND_SERVICE_REQ = "SERVICE?";
        private static readonly string COMMAND_SERVICE_SET = "SERVICE:";
        private static readonly string COMMAND_LSSENS_REQ = "LSSENS?";
        private static readonly string COMMAND_SYS_VAL_ACQ_REQ = "SYS_VAL_ACQ?";
        private static readonly string COMMAND_SYS_VAL_OPT_REQ = "SYS_VAL_OPT?";
        private static readonly string COMMAND_GLP_REQ = "GLP?";
        private static readonly string COMMAND_LSINFO_REQ = "LSINFO?";
        private static readonly string COMMAND_LAMP_DATA_REQ = "LAMP_DATA?";
        private static readonly string COMMAND_LAMP_INFO_REQ = "LAMP_INFO?";
        private static readonly string COMMAND_LINRANGE_REQ = "LINRANGE?";
        private static readonly string COMMAND_LS_REQ = "LS?";
        private static readonly string COMMAND_LAMP_SET = "LAMP:";
        private static readonly string COMMAND_SMODE_SET = "SM:";
        private static readonly string COMMAND_AUTOZERO = "AUTOZERO";
        private static readonly string COMMAND_WL_SET = "WAVELENGTH:";
        private static readonly string COMMAND_WL_REQ = "WL?";
        private static readonly string COMMAND_EVENTS_SET = "EVENTS:";
        private static readonly string COMMAND_SHUTDOWN = "SHUTDOWN";
        private static readonly string COMMAND_POWERUP = "POWERUP";
        private static readonly string COMMAND_TT_SET = "TT_SET:";
        private static readonly string COMMAND_START_SET = "START:";
        private static readonly string COMMAND_STOP_SET = "STOP:";
        private static readonly string COMMAND_UNHOLD = "UNHOLD";
        private static readonly string COMMAND_SIGNAL_REQ = "SIGNAL?";
        #endregion

        #region Attributes
        /// <summary>
        /// Static, so shared by all instances and kept when new instances are constructed.
        /// </summary>
        private static int m_iWL = 365;
        private static int m_iSignal = 0;
        /// <summary>
        /// State code reported by status; it is separate from the inherited State property that the
        /// constructor sets.
        /// </summary>
        private static int m_iState = SYS_ST_IDLE;
        private static int m_iD2LampState = LAMP_ST_ON;
        private static int[] m_Events = new int[EVENT_COUNT];
        /// <summary>
        /// Returned verbatim by SERVICE? and replaced whole by SERVICE:.
        /// </summary>
        private static string m_strService = "0,0,10000,1,115200,1,2887469167,4294967040,2887469057,10001,0,10000,10,400,400,79608,100304,1,0,0,0,0,1,1,0,0";
        #endregion

        /// <summary>
        /// Passes the parent emulator, port and position to the base class and sets the inherited
        /// State to OFF; the static m_iState keeps its current value.
        /// </summary>
        public UVD21SEmulator(ASM21LEmulator asm, int port, int pos) : base(asm, port, pos)
        {
            State = SYS_ST_OFF;
        }

        public override void fireProgramEvent(int value, bool bLastOne)
        {
        }

        public override EInstrType GetSubType()
        {
            return EInstrType.ASM_20P;
        }

        public override string GetSerialNumber()
        {
            // Serial number is a fixed prefix plus the port number.
            return "DOA1412" + m_iPort.ToString();
        }
        public override string GetIdentify()
        {
            return RESPONSE_IDENTIFY;
        }

        public override bool UseAnswerPrefix()
        {
            return false;
        }

        public override bool IsSubDevice()
        {
            return true;
        }

        public override string GetAnswerEx(string strCommand)
        {
            // An exact 'STATUS?' gets an empty reply here; status text is only built through
            // GetAnswer or when the command carries extra characters.
            if (strCommand == COMMAND_STATUS_REQ)
                return "";
            else
                return GetAnswer(strCommand);
        }

        #region BaseEmulator interface
        /// <summary>
        /// Dispatches on the first matching prefix; SIGNAL? is checked first and returns the
        /// current signal without advancing it.
        /// </summary>
        public override string GetAnswer(String strCommand)
        {
            string response = "";
            if (strCommand.StartsWith(COMMAND_SIGNAL_REQ))
            {
                response = "SIGNAL:" + m_iSignal;
            }
            else if (strCommand.StartsWith(COMMAND_REMOTE_SET))
            {
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_REMOTE_REQ))
            {
                response = "REMOTE:1";
            }
            else if (strCommand.StartsWith(COMMAND_LOCAL))
            {
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_STATUS_REQ))
            {
                response = composeStatus();
            }
            else if (strCommand.StartsWith(COMMAND_SERVICE_REQ))
            {
                // Returns the stored service string as it is, without inserting the address or
                // port.
                response = "SERVICE:" + m_strService;
            }
            else if (strCommand.StartsWith(COMMAND_SYS_VAL_ACQ_REQ))
            {
                // Fixed sample replies follow; they do not depend on emulator state.
                response = "SYS_VAL_ACQ:45481,1,-137,-172";
            }
            else if (strCommand.StartsWith(COMMAND_SYS_VAL_OPT_REQ))
            {
                response = "SYS_VAL_OPT:12156,-200,0,12156,-200,0,46110,46110";
            }
            else if (strCommand.StartsWith(COMMAND_GLP_REQ))
            {
                response = "GLP:183738,4194,0,2992,15.03.2012 11.09.36,19.02.2014 15.05.58,1,0,0,0,0,0,5672,14,14,118,01.01.2008 00.00.00,D2-Lamp does not start !,118,01.01.2008 00.00.00,D2-Lamp does not start !,118,01.01.2008 00.00.00,D2-Lamp does not start !,118,01.01.2008 00.00.00,D2-Lamp does not start !,118,01.01.2008 00.00.00,D2-Lamp does not start !";
            }
            else if (strCommand.StartsWith(COMMAND_LSINFO_REQ))
            {
                response = "LSINFO:1,0,4,6426305,4";
            }
            else if (strCommand.StartsWith(COMMAND_LAMP_DATA_REQ))
            {
                response = "LAMP_DATA:114700051,SAE,516,189189,6,1,0,SCA,132803094,22489,2,37,0,19.02.2014 15.05.58,800,2000,20000,2000,,0,0,12,00.00.0000 00.00.00,0";
            }
            else if (strCommand.StartsWith(COMMAND_LAMP_INFO_REQ))
            {
                response = "LAMP_INFO:D2,SCA122906463,53783,364";
            }
            else if (strCommand.StartsWith(COMMAND_LINRANGE_REQ))
            {
                response = "LINRANGE:3827";
            }
            else if (strCommand.StartsWith(COMMAND_LSSENS_REQ))
            {
                response = "LSSENS:2";
            }
            else if (strCommand.StartsWith(COMMAND_LS_REQ))
            {
                response = "LS:2023,0";
            }
            else if (strCommand.StartsWith(COMMAND_LAMP_SET))
            {
                // The value after the colon goes to parseLamp, which may change m_iState and the
                // lamp state together.
                string[] tokens = strCommand.Split(':');
                parseLamp(tokens[1]);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SMODE_SET))
            {
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_START_SET))
            {
                // START: enters HOLD, UNHOLD enters RUN and STOP: returns to IDLE; no program or
                // data stream is involved.
                m_iState = SYS_ST_HOLD;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_UNHOLD))
            {
                m_iState = SYS_ST_RUN;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_STOP_SET))
            {
                m_iState = SYS_ST_IDLE;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_AUTOZERO))
            {
                // Resets the random-walk baseline to zero.
                m_iSignal = 0;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SHUTDOWN))
            {
                // STANDBY blanks the signal field in status replies; POWERUP returns to IDLE.
                m_iState = SYS_ST_STANDBY;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_POWERUP))
            {
                m_iState = SYS_ST_IDLE;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_EVENTS_SET))
            {
                string[] tokens = strCommand.Split(':');
                parseEvents(tokens[1]);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SERVICE_SET))
            {
                // Replaces the whole service string with the text after the colon; an empty value
                // keeps the old one.
                parseCommand(strCommand);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_WL_SET))
            {
                string[] tokens = strCommand.Split(':');
                parseWL(tokens[1]);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_WL_REQ))
            {
                // Reports the wavelength last set by WAVELENGTH:, which starts at 365.
                response = "WL:" +m_iWL;
            }
            // Empty means no branch matched.
            if (response.Length == 0)
            {
                Console.WriteLine("------------------------------------------------------------------");
                Console.WriteLine("UVD21S Unknown command: " + strCommand);
                Console.WriteLine("------------------------------------------------------------------");
            }
            return response;
        }

        private static void parseCommand(string strCommand)
        {
            string[] tokens = strCommand.Split(':');
            if (tokens[0].StartsWith(COMMAND_SERVICE))
            {
                parseService(tokens[1]);
            }
        }
        private static void parseWL(string strCommand)
        {
            m_iWL = int.Parse(strCommand.Replace("\r", ""));
        }
        /// <summary>
        /// Needs at least four values; with fewer the events are left unchanged, and values after
        /// the fourth are ignored.
        /// </summary>
        private static void parseEvents(string strCommand)
        {
            strCommand = strCommand.Replace("\r", "");
            string[] tokens = strCommand.Split(',');
            if (tokens.Length < EVENT_COUNT)
                return;
            for (int i = 0; i < m_Events.Length; i++)
            {
                m_Events[i] = int.Parse(tokens[i]);
            }
        }
        /// <summary>
        /// A first value of '0' sets OFF and turns the lamp off, and '1' sets IDLE and turns it on;
        /// other values change nothing.
        /// </summary>
        private static void parseLamp(string strCommand)
        {
            strCommand = strCommand.Replace("\r", "");
            string[] tokens = strCommand.Split(',');
            if (tokens.Length == 0)
                return;
            if (tokens[0].Equals("0"))
            {
                m_iState = SYS_ST_OFF;
                m_iD2LampState = LAMP_ST_OFF;
            }
            if (tokens[0].Equals("1"))
            {
                m_iState = SYS_ST_IDLE;
                m_iD2LampState = LAMP_ST_ON;
            }
        }
        private static void parseService(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strService = strCommand.Replace("\r", "");
            }
        }
        private static void parseAnOut(string strCommand)
        {
        }

        /// <summary>
        /// Each call moves the signal by a random step in -500..499, whatever the state. It returns
        /// a STATUS line in the same field order as the UVD21L emulator, but with the time and
        /// program elapsed fields fixed at 0.
        /// </summary>
        private static string composeStatus()
        {
            string strStatus = "";
            Random rnd = new Random();
            int deviation = rnd.Next(1000) - 500;
            m_iSignal = m_iSignal + deviation;
            string strSignal = m_iSignal.ToString();
            // OFF and STANDBY send an empty signal field.
            if (SYS_ST_OFF == m_iState || SYS_ST_STANDBY == m_iState)
                strSignal = "";
            strStatus = string.Format("STATUS:{0},{1},{2},{3},{4},{5},{6},{7},{8},0,0,0,{9},3,0,0", 0, m_iState, 0,
                m_iWL, strSignal, m_Events[0], m_Events[1], m_Events[2], m_Events[3], m_iD2LampState);
            return strStatus;
        }
        #endregion BaseEmulator interface
    }
}
