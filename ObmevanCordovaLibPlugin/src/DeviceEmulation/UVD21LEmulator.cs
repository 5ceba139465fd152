/*
 * Emulates a UVD21L detector over a text command protocol. GetAnswer matches each incoming command
 * by prefix, updates the emulator's fields and returns the reply text; an unrecognised command
 * gets an empty string. A nested program emulator stores time-table lines sent with TT_SET:, and
 * as each line becomes current it copies that line's wavelength and four event values into the
 * emulator. While running, sendDataAcq pushes m_iDataRate data lines per call through sendAnswer.
 * Each line carries a timestamp derived from the sample counter and a signal taken from a loaded
 * file or from a smoothed sine. A run goes START: to hold, UNHOLD to reset the counter and start
 * the program, and STOP: to stop it.
 */
using System;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    public class UVD21LEmulator : BaseEmulator
    {
        #region EVENT_COUNT
        /// <summary>
        /// Number of event outputs; it sizes m_Events and each program line's event array, and it
        /// is the minimum field count parseEvents accepts.
        /// </summary>
        private static readonly int EVENT_COUNT = 4;
        #endregion

        #region LampState
        /// <summary>
        /// Lamp state codes reported in the lamp field of the STATUS reply; parseLamp only ever
        /// sets OFF or ON.
        /// </summary>
        private static readonly int LAMP_ST_OFF = 0;
        private static readonly int LAMP_ST_ON = 1;
        private static readonly int LAMP_ST_NP = 3;
        #endregion

        #region State
        /// <summary>
        /// Numeric state codes written into State and reported as the second field of the STATUS
        /// reply.
        /// </summary>
        private static readonly int SYS_ST_INITIALIZING = 0;
        private static readonly int SYS_ST_OFF			= 1;
        private static readonly int SYS_ST_PRE_TO_CALIBR = 2;
        private static readonly int SYS_ST_WL_CALIBRATE = 3;
        private static readonly int SYS_ST_IDLE			= 4;
        private static readonly int SYS_ST_RUN			= 5;
        private static readonly int SYS_ST_HOLD			= 6;
        private static readonly int SYS_ST_STANDBY		= 7;
        private static readonly int SYS_ST_FAILED		= 8;
        private static readonly int SYS_ST_RUNATEND		= 9;
        private static readonly int SYS_ST_FILTER_CAL   = 10;
        #endregion

        #region Commands
        /// <summary>
        /// Command prefixes matched with StartsWith in GetAnswer; those ending in '?' are queries,
        /// and those ending in ':' carry a value after the colon.
        /// </summary>
        private readonly string COMMAND_LOCAL = "LOCAL";
        private readonly string COMMAND_OK = "OK";
        private readonly string COMMAND_REMOTE_SET = "REMOTE:";
        private readonly string COMMAND_REMOTE_REQ = "REMOTE?";
        private readonly string COMMAND_STATUS_REQ = "STATUS?";
        private readonly string COMMAND_SERVICE = "SERVICE";
        private readonly string COMMAND_SERVICE_REQ = "SERVICE?";
        private readonly string COMMAND_SERVICE_SET = "SERVICE:";
        private readonly string COMMAND_LSSENS_REQ = "LSSENS?";
        private readonly string COMMAND_SYS_VAL_ACQ_REQ = "SYS_VAL_ACQ?";
        private readonly string COMMAND_SYS_VAL_OPT_REQ = "SYS_VAL_OPT?";
        private readonly string COMMAND_GLP_REQ = "GLP?";
        private readonly string COMMAND_LSINFO_REQ = "LSINFO?";
        private readonly string COMMAND_LAMP_DATA_REQ = "LAMP_DATA?";
        private readonly string COMMAND_LINRANGE_REQ = "LINRANGE?";
        private readonly string COMMAND_LS_REQ = "LS?";
        private readonly string COMMAND_LAMP_SET = "LAMP:";
        private readonly string COMMAND_SMODE_SET = "SM:";
        private readonly string COMMAND_AUTOZERO = "AUTOZERO";
        private readonly string COMMAND_AZ_MODE = "AZ_MODE";
        private readonly string COMMAND_WL_SET = "WAVELENGTH:";
        private readonly string COMMAND_EVENTS_SET = "EVENTS:";
        private readonly string COMMAND_SHUTDOWN = "SHUTDOWN";
        private readonly string COMMAND_POWERUP = "POWERUP";
        private readonly string COMMAND_TT_SET = "TT_SET:";
        private readonly string COMMAND_START_SET = "START:";
        private readonly string COMMAND_STOP_SET = "STOP:";
        private readonly string COMMAND_UNHOLD = "UNHOLD";
        private readonly string COMMAND_ACQ_PARAM = "ACQ_PARAM";
        private readonly string SIGNAL_FILE_SET = "SIGNAL_FILE:";
        #endregion

        #region Attributes
        /// <summary>
        /// Current wavelength, set by WAVELENGTH: or by each program line; m_iPrevWL holds the
        /// value seen at the last status so composeStatus can detect a change.
        /// </summary>
        private int m_iWL = 254;
        private int m_iPrevWL = 254;
        /// <summary>
        /// Last signal value; getSignal uses it as the previous sample for smoothing, and
        /// composeStatus random-walks it outside the run state.
        /// </summary>
        private int m_iSignal;
        /// <summary>
        /// Samples per second: sendDataAcq emits this many lines per call, and getTimestamp spaces
        /// them 1000/m_iDataRate ms apart. Set by ACQ_PARAM.
        /// </summary>
        private int m_iDataRate = 10;
        private int m_iD2LampState = LAMP_ST_ON;
        private int[] m_Events = new int[EVENT_COUNT];
        private int m_iAZMode;
        /// <summary>
        /// Construction time in milliseconds; status timestamps are measured from here.
        /// </summary>
        private long m_lStart = (DateTime.Now.Ticks) / TimeSpan.TicksPerMillisecond;
        /// <summary>
        /// Comma-separated service fields; a SERVICE? reply overwrites fields 6, 8 and 9 with the
        /// emulator's address and port and keeps the result, while SERVICE: replaces the whole
        /// string.
        /// </summary>
        private string m_strService = "0,0,10000,1,115200,1,2130706433,4278190080,2130706433,10012,0,10000,100,400,400,79608,100304,1,0,0,0,0,1,1,0,0";
        private UVD21LProgram m_UVD21LProgram;
        /// <summary>
        /// Samples produced since the last UNHOLD or AUTOZERO; drives both the data timestamp and
        /// the index into m_SignalData.
        /// </summary>
        protected int m_iSignalCount;
        /// <summary>
        /// Signal values loaded from a file; when non-empty, getSignal plays them back instead of
        /// computing a sine.
        /// </summary>
        private int[] m_SignalData;
        #endregion
        /// <summary>
        /// Starts in IDLE with no program lines; an empty file name skips loading, and a missing or
        /// unreadable file leaves the synthetic signal in use.
        /// </summary>
        public UVD21LEmulator(int port, string signalFile) : base(port)
        {
            m_UVD21LProgram = new UVD21LProgram(this);
            State = SYS_ST_IDLE;
            if (signalFile != "")
                parseSignalFile(signalFile);
        }

        /// <summary>
        /// Timestamp in ms of the next sample, using integer division: at 10 samples/s and count 5
        /// it is 100*5 = 500, and at 3 samples/s each step is 333 ms.
        /// </summary>
        private long getTimestamp()
        {
            return ((1000/m_iDataRate)*m_iSignalCount);
        }

        #region ProgramEmulator
        /// <summary>
        /// Program emulator that stores time-table lines and applies each one to the owning
        /// emulator's fields as it becomes current.
        /// </summary>
        private class UVD21LProgram : ProgramEmulator
        {
            private UVD21LEmulator m_UVD21LEmul;

            public UVD21LProgram(UVD21LEmulator emul)
            {
                m_UVD21LEmul = emul;
            }

            #region ProgramLine
            /// <summary>
            /// One time-table line: the base fields for number, run time and events, plus a
            /// wavelength and a start flag.
            /// </summary>
            public class ProgramLineUVD21L : ProgramLineBase
            {
                public int m_iWL;
                public int m_iStartFlag;
                public ProgramLineUVD21L(int iEventCount) : base(iEventCount)
                {
                }
            }
            #endregion

            public void parseProgramLine(string strLine)
            {
                // Carriage returns are removed so the last field parses.
                strLine = strLine.Replace("\r", "");
                string[] tokens = strLine.Split(',');
                if (tokens.Length < 8)
                    return;

                ProgramLineUVD21L programLine = new ProgramLineUVD21L(EVENT_COUNT);
                programLine.m_iNumber = int.Parse(tokens[0]);
                programLine.m_lRunTimeMs = long.Parse(tokens[1]);
                programLine.m_iWL = int.Parse(tokens[2]);
                for (int i=3; i<7;i++)
                {
                    programLine.m_Events[i - 3] = int.Parse(tokens[i]);
                }
                programLine.m_iStartFlag = int.Parse(tokens[7]);
                addLine(programLine);
            }

            public ProgramLineUVD21L getCurrentLine()
            {
                // The cast holds because parseProgramLine adds only ProgramLineUVD21L lines.
                return (ProgramLineUVD21L) m_Program[m_iCurrentLine];
            }

            /// <summary>
            /// Copies the current line's four events and its wavelength into the emulator, so the
            /// next status reports them; after the last line the state becomes RUNATEND instead of
            /// staying RUN.
            /// </summary>
            public override void changeStatusToNextLine(bool bLastOne)
            {
                ProgramLineUVD21L programLine = getCurrentLine();
                for (int i=0;i< EVENT_COUNT; i++)
                {
                    m_UVD21LEmul.m_Events[i] = programLine.m_Events[i];
                }
                m_UVD21LEmul.m_iWL = programLine.m_iWL;
                if (bLastOne)
                {
                    m_UVD21LEmul.State = SYS_ST_RUNATEND;
                }
            }

            public override void resetState()
            {
                m_UVD21LEmul.State = SYS_ST_IDLE;
            }

            // simulate data acquisition
            public override void sendDataAcq()
            {
                // Does nothing until a sendAnswer handler is attached.
                if (m_UVD21LEmul.sendAnswer != null)
                {
                    // Emits m_iDataRate lines per call. The timestamp is read before getSignal
                    // advances the counter, so after UNHOLD the first line has timestamp 0 and, at
                    // 10 samples/s, the tenth has 900.
                    for (int i = 0; i < m_UVD21LEmul.m_iDataRate; i++)
                    {
                        long timestamp = m_UVD21LEmul.getTimestamp();
                        int signal = m_UVD21LEmul.getSignal(timestamp);
                        string dataEvent =  string.Format("DT:{0},{1},{2},{3}",timestamp,5,0,signal.ToString());
 		                m_UVD21LEmul.sendAnswer(dataEvent, false);
                    }
                }
            }
        }
        #endregion ProgramEmulator

        #region BaseEmulator interface
        public override string GetSerialNumber()
        {
            // Serial number is a fixed prefix followed by the port, so emulators on different
            // ports report different serials.
            return "FOD1412"+m_iPort.ToString();
        }
        public override string GetIdentify()
        {
            return "IDENTIFY:2,Torretia,UVD21L,"+GetSerialNumber()+",2,2";
        }

        public override bool UseAnswerPrefix()
        {
            return true;
        }

        public override string GetAnswerEx(string strCommand)
        {
            // An exact 'STATUS?' yields an empty reply here; status text is only built when
            // GetAnswer is called directly or when the command carries extra characters such as a
            // trailing carriage return.
            if (strCommand == COMMAND_STATUS_REQ)
                return "";
            else
                return GetAnswer(strCommand);
        }
        /// <summary>
        /// Dispatches on the first matching prefix; replies are built from current fields or from
        /// fixed sample text, and an unmatched command leaves the response empty and is logged to
        /// the console.
        /// </summary>
        public override string GetAnswer(String strCommand)
        {
            string response = "";
            if (strCommand.StartsWith(COMMAND_REMOTE_SET))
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
                // Rebuilds the service string with the live address in fields 6 and 8 and the port
                // in field 9, then stores it, so the kept string carries these values from now on.
                string[] tokens = m_strService.Split(',');
                // set current IPAddress and port instead of fake
                tokens[6] = m_lAddress.ToString();
                tokens[8] = m_lAddress.ToString();
                tokens[9] = m_iPort.ToString();
                // restore m_strService as string
                System.Text.StringBuilder newStrService = new System.Text.StringBuilder();
                // Joins with a trailing comma, which the Substring below trims.
                for (int i = 0; i < tokens.Length; i++)
                {
                    newStrService.Append(tokens[i]);
                    newStrService.Append(',');
                }
                m_strService = newStrService.ToString();
                m_strService = m_strService.Substring(0, m_strService.Length - 1);
                response = COMMAND_SERVICE_SET + m_strService;
            }
            else if (strCommand.StartsWith(COMMAND_SYS_VAL_ACQ_REQ))
            {
                // Fixed sample replies follow; they do not depend on emulator state.
                response = "SYS_VAL_ACQ:8481,1,-137,-172";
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
                // The value after the colon goes to parseLamp, which may switch State and the lamp
                // state together.
                string[] tokens = strCommand.Split(':');
                parseLamp(tokens[1]);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SMODE_SET))
            {
                response = COMMAND_OK;
            } 
            else if (strCommand.StartsWith(COMMAND_UNHOLD))
            {
                // UNHOLD restarts the sample counter so timestamps and file playback begin at
                // zero, then starts the program and enters RUN.
                m_iSignalCount = 0;
                m_UVD21LProgram.start();
                State = SYS_ST_RUN;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_START_SET))
            {
                // START: only enters HOLD; acquisition begins on UNHOLD.
                State = SYS_ST_HOLD;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_STOP_SET))
            {
                // Stops the program; State is not changed here.
                m_UVD21LProgram.stop();
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_AUTOZERO))
            {
                // Clears the smoothing baseline and the sample counter, which also rewinds file
                // playback and timestamps.
                m_iSignal = 0;
                m_iSignalCount = 0;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_AZ_MODE))
            {
                string[] tokens = strCommand.Split(':');
                m_iAZMode = Int32.Parse(tokens[1]);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_SHUTDOWN))
            {
                // STANDBY blanks the signal field in status replies; POWERUP returns to IDLE.
                State = SYS_ST_STANDBY;
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_POWERUP))
            {
                State = SYS_ST_IDLE;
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
                // Replaces the whole service string with the text after the colon.
                parseCommand(strCommand);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_WL_SET))
            {
                string[] tokens = strCommand.Split(':');
                parseWL(tokens[1]);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_TT_SET))
            {
                string[] tokens = strCommand.Split(':');
                // Adds one time-table line; lines accumulate in the order they are sent.
                m_UVD21LProgram.parseProgramLine(tokens[1]);
                response = COMMAND_OK;
            }
            else if (strCommand.StartsWith(COMMAND_ACQ_PARAM))
            {
                // Expects 'ACQ_PARAM:rate,other' and uses only the rate. With fewer than two
                // values the response stays empty, so the command is logged as unknown.
                string[] tokens = strCommand.Replace("\r", "").Split(':');
                if (tokens.Length >= 2)
                {
                    string[] tokens2 = tokens[1].Split(',');
                    if (tokens2.Length >= 2)
                    {
                        m_iDataRate = Int32.Parse(tokens2[0]);
                        response = COMMAND_OK;
                    }
                }
            }
            else if (strCommand.StartsWith(SIGNAL_FILE_SET))
            {
                // Takes everything after the first colon, so a path with its own colon stays
                // whole: 'SIGNAL_FILE:C:\d.csv' gives 'C:\d.csv'.
                string fileName = strCommand.Substring(strCommand.IndexOf(':')+1);
                if (parseSignalFile(fileName))
                    response = COMMAND_OK;
                else
                    response = "Error:999,Wrong signal file";
            }
            // Empty means no branch matched or a branch declined to answer.
            if (response.Length == 0)
            {
                Console.WriteLine("------------------------------------------------------------------");
                Console.WriteLine("UVD21L Unknown command: " + strCommand);
                Console.WriteLine("------------------------------------------------------------------");
            }
            return response;
        }

        private void parseCommand(string strCommand)
        {
            string[] tokens = strCommand.Split(':');
            if (tokens[0].StartsWith(COMMAND_SERVICE))
            {
                parseService(tokens[1]);
            }
        }
        private void parseWL(string strCommand)
        {
            m_iWL = Int32.Parse(strCommand.Replace("\r", ""));
        }
        /// <summary>
        /// Needs at least four values; with fewer the events stay as they were, and values after
        /// the fourth are ignored.
        /// </summary>
        private void parseEvents(string strCommand)
        {
            strCommand = strCommand.Replace("\r", "");
            string[] tokens = strCommand.Split(',');
            if (tokens.Length < EVENT_COUNT)
                return;
            for (int i = 0; i < m_Events.Length; i++)
            {
                m_Events[i] = Int32.Parse(tokens[i]);
            }
        }
        /// <summary>
        /// A first value of '0' turns the lamp off and sets OFF, and '1' turns it on and sets IDLE;
        /// any other value changes nothing.
        /// </summary>
        private void parseLamp(string strCommand)
        {
            strCommand = strCommand.Replace("\r", "");
            string[] tokens = strCommand.Split(',');
            if (tokens.Length == 0)
                return;
            if (tokens[0].Equals("0"))
            {
                State = SYS_ST_OFF;
                m_iD2LampState = LAMP_ST_OFF;
            }
            if (tokens[0].Equals("1"))
            {
                State = SYS_ST_IDLE;
                m_iD2LampState = LAMP_ST_ON;
            }
        }
        /// <summary>
        /// An empty value leaves the stored service string unchanged.
        /// </summary>
        private void parseService(string strCommand)
        {
            if (strCommand.Length > 0)
            {
                m_strService = strCommand.Replace("\r", "");
            }
        }

        /// <summary>
        /// Advances the sample counter, then returns either the file sample at the new count (0
        /// once past the end) or a synthetic value. The synthetic path takes the sine of
        /// timestamp/10000 rad shifted by about pi, so it is negative and clamped to 0 for roughly
        /// the first 31.4 s. It adds small noise and smooths the result against the previous
        /// output.
        /// </summary>
        private int getSignal(long timestamp)
        {
            m_iSignalCount++;
            if (m_SignalData != null && m_SignalData.Length > 0)
            {
                if (m_iSignalCount>=0 && m_iSignalCount < m_SignalData.Length)
                    return m_SignalData[m_iSignalCount];
                return 0;
            }
            // k weights the previous output, so the result moves a tenth of the way toward each
            // new raw value.
            double k = 0.9;
            double factor = 10000;

            // Amplitude factor is 2*floor(angle/2pi + 1): 2 at first, rising by 2 at each further
            // 2*pi. Example: at 47124 ms the angle is about 7.854, the factor is 4 and sin is
            // about 1, so the raw value is 4000; from a previous 0 the output is then about 400.
            double angle = timestamp / factor + 3.1416;
            int ampl = ((int)(angle / 6.2832 + 1))*2;
            int signalFull = (int)(Math.Sin(angle) * 1000 * ampl);
            int signalAdjusted = signalFull;
            if (signalAdjusted < 0)
                signalAdjusted = 0;
            Random rnd = new Random();
            // Noise spans plus or minus |signalFull|/1000 in integer division, so it is zero while
            // the raw value is below 1000 in size.
            signalAdjusted += rnd.Next(Math.Abs(signalFull) / -1000, Math.Abs(signalFull) / 1000);
            signalAdjusted = (int) ((1 - k)*signalAdjusted + k*m_iSignal);
            m_iSignal = signalAdjusted;
            return signalAdjusted;
        }
        /// <summary>
        /// Reads lines until the first with more than three fields, split on every character of the
        /// configured separator, and loads that whole line as the sample array. Returns false when
        /// the file is missing or no such line converts, and in that case any earlier samples are
        /// kept.
        /// </summary>
        private bool parseSignalFile(string fileName)
        {
            bool bResult = false;
            if (System.IO.File.Exists(fileName))
            {
                string separator = ConfigStorage.GetValueT<string>("ExportFile.Separator");
                System.IO.StreamReader reader = new System.IO.StreamReader(fileName);
                try
                {
                    string strLine;
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        string[] tokens = strLine.Split(separator.ToCharArray());
                        if (tokens.Length > 3)
                        {
                            m_SignalData = Array.ConvertAll<string, int>(tokens, int.Parse);
                            bResult = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                { }
                finally {
                    // Closes the reader on every path, including after a swallowed conversion
                    // error.
                    reader.Close();
                }
            }
            return bResult;
        }

        /// <summary>
        /// Outside RUN the signal drifts by a random step on each call: -500..499, or -50000..49999
        /// on the first status after a wavelength change, since m_iPrevWL is then updated. In RUN
        /// the value last produced by getSignal is reported unchanged.
        /// </summary>
        private string composeStatus()
        {
            string strStatus = "";
            Random rnd = new Random();
            if (SYS_ST_RUN != State)
            {
                int deviation = (int)(1000);
                if (m_iPrevWL != m_iWL)
                {
                    deviation *= 100;
                    m_iPrevWL = m_iWL;
                }
                int idevation = (rnd.Next(deviation) - deviation / 2);
                m_iSignal = m_iSignal + idevation;
            }
            string strSignal = m_iSignal.ToString();
            // OFF and STANDBY report an empty signal field.
            if (SYS_ST_OFF == State || SYS_ST_STANDBY == State)
                strSignal = "";
            // Milliseconds since construction.
            long ts = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - m_lStart;
            // Field order: time, state, program elapsed time, wavelength, signal, four events,
            // three zeros, lamp state, then fixed trailing values.
            strStatus = string.Format("STATUS:{0},{1},{2},{3},{4},{5},{6},{7},{8},0,0,0,{9},3,0,0", ts, State, m_UVD21LProgram.timePassedStr(),
                m_iWL, strSignal, m_Events[0], m_Events[1], m_Events[2], m_Events[3], m_iD2LampState);
            return strStatus;
        }
        #endregion BaseEmulator interface
    }
}
