/*
 * Emulates a valve that sits in one slot of an ASM21L unit and answers its text commands.
 * GetAnswer parses CP (position), GO (move), NP (number of ports) and AM (actuator mode), and
 * keeps the position, port count and mode in three fields. The constructor and setType seed those
 * fields from the valve type, and fireProgramEvent moves the position. Replies carry no length
 * prefix, and a command that matches nothing yields an empty string.
 */
using System;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
    internal class VValveEmulator : ValveSubEmulator
    {
        public static readonly string RESPONSE_IDENTIFY = "IMPLEMENT";

        private static readonly string COMMAND_CP_REQ = "CP";
        private static readonly string COMMAND_AM_REQ = "AM";
        private static readonly string COMMAND_NP_REQ = "NP";
        private static readonly string COMMAND_GO_REQ = "GO";

        /// <summary>
        /// These defaults, mode 3 with six ports, stay in place for any valve type the
        /// constructor's switch does not list. Mode 3 reports positions as numbers, and any other
        /// mode reports them as A or B.
        /// </summary>
        private int m_iActuatorMode = 3;
        private int m_iNumberOfPorts = 6;
        private int m_iCurrentPosition = 1;

        /// <summary>
        /// Maps the valve type to an actuator mode and port count. ASM_VVALVE_6_2 gives mode 2 with
        /// six ports, ASM_VVALVE_10_10 gives mode 3 with ten, and ASM_VVALVE_6_6 gives mode 3 with
        /// six.
        /// </summary>
        public VValveEmulator(ASM21LEmulator asm, int port, int pos, EInstrType valveType)
            : base(asm, port, pos)
        {
            switch(valveType)
            {
                case EInstrType.ASM_VVALVE_6_2:
                    m_iActuatorMode = 2;
                    m_iNumberOfPorts = 6;
                    break;
                case EInstrType.ASM_VVALVE_10_10:
                    m_iActuatorMode = 3;
                    m_iNumberOfPorts = 10;
                    break;
                case EInstrType.ASM_VVALVE_6_6:
                    m_iActuatorMode = 3;
                    m_iNumberOfPorts = 6;
                    break;
            }
        }

        /// <summary>
        /// A program event sets the current position directly to the given value, so the next CP
        /// query reports it.
        /// </summary>
        public override void fireProgramEvent(int value, bool bLastOne)
        {
            setCurPos(value);
        }

        public override EInstrType GetSubType() { return EInstrType.ASM_VVALVE_6_2; }

        public void setCurPos(int iPos) { m_iCurrentPosition = iPos; }

        public override string GetSerialNumber()
        {
            return "DVB1137" + m_iPort;
        }

        public override string GetIdentify()
        {
            return RESPONSE_IDENTIFY;
        }

        /// <summary>
        /// Replies go out without the 0x55 0xAA length header that VirtualDeviceHandler.SendAnswer
        /// can add.
        /// </summary>
        public override bool UseAnswerPrefix()
        {
            return false;
        }

        public override bool IsSubDevice()
        {
            return true;
        }

        /// <summary>
        /// Used for direct commands. A bare "CP" (exact match, no carriage return) returns an empty
        /// string rather than the position, and every other command goes through GetAnswer.
        /// </summary>
        public override string GetAnswerEx(string strCommand)
        {
            if(strCommand == COMMAND_CP_REQ)
            {
                return "";
            }
            return GetAnswer(strCommand);
        }

        public override string GetAnswer(string strCommand)
        {
            string retVal = "";
            // Requests from the TCP handler still end in their terminating carriage return.
            // Removing it lets the prefix and length checks see only the command, e.g. "CP\r"
            // becomes the two-character query "CP".
            strCommand = strCommand.Replace("\r", "");
            if (strCommand.StartsWith(COMMAND_CP_REQ))
            {
                // More than two characters means a set request. Splitting "CPA" on 'P' gives "A",
                // so position 1, and "CPB" gives 2. "CP4" gives 4 through int.Parse, which throws
                // on any other text.
                if (strCommand.Length > 2)
                {
                    string[] arrstrCurCommand = strCommand.Split('P');
                    if(arrstrCurCommand[1] == "A")
                    {
                        m_iCurrentPosition = 1;
                    }
                    else if(arrstrCurCommand[1] == "B")
                    {
                        m_iCurrentPosition = 2;
                    }
                    else 
                    {
                        m_iCurrentPosition = int.Parse(arrstrCurCommand[1]);
                    }
                    
                }
                // In mode 3 the reply is numeric, e.g. "CP4". In other modes position 1 answers
                // "CPA" and every other position answers "CPB".
                if (m_iActuatorMode == 3)
                {
                    retVal = COMMAND_CP_REQ + m_iCurrentPosition;
                }
                else
                {
                    retVal = COMMAND_CP_REQ + ((m_iCurrentPosition == 1)? "A" :"B");
                }
            }
            else if (strCommand.StartsWith(COMMAND_GO_REQ))
            {
                // GO moves the valve the same way a CP set does: "GOB" gives position 2 and "GO7"
                // gives position 7.
                string[] arrstrCurCommand = strCommand.Split('O');
                if (arrstrCurCommand[1] == "A")
                {
                    m_iCurrentPosition = 1;
                }
                else if (arrstrCurCommand[1] == "B")
                {
                    m_iCurrentPosition = 2;
                }
                else 
                { 
                    m_iCurrentPosition = int.Parse(arrstrCurCommand[1]); 
                }
                // GO returns the empty string here, before the unknown-command log, so it gets
                // neither a reply nor a log line.
                return retVal;
            }
            else if (strCommand.StartsWith(COMMAND_NP_REQ))
            {
                // With a value, "NP10" sets ten ports, resets the position to 1 and returns an
                // empty reply without logging. A bare "NP" answers with the count, e.g. "NP6".
                if (strCommand.Length > 2)
                {
                    string[] arrstrCurCommand = strCommand.Split('P');
                    m_iNumberOfPorts = int.Parse(arrstrCurCommand[1]);
                    m_iCurrentPosition = 1;
                    return retVal;
                }else
                {
                    retVal = COMMAND_NP_REQ + m_iNumberOfPorts;
                }
                
            }
            else if (strCommand.StartsWith(COMMAND_AM_REQ))
            {
                // "AM2" sets mode 2 and resets the position to 1. Both the set and the bare query
                // answer with the mode, as in "AM2".
                if (strCommand.Length > 2)
                {
                    string[] arrstrCurCommand = strCommand.Split('M');
                    m_iActuatorMode = int.Parse(arrstrCurCommand[1]);
                    m_iCurrentPosition = 1;
                }
                retVal = COMMAND_AM_REQ + m_iActuatorMode;
            }

            // An empty result means no known command matched, so the command is written to the
            // console and the empty string is returned.
            if (retVal.Length == 0)
            {

                Console.WriteLine("------------------------------------------------------------------");
                Console.WriteLine("VICI Valve Unknown command: " + strCommand);
                Console.WriteLine("------------------------------------------------------------------");
            }

            return retVal;
        }

        /// <summary>
        /// Two positions select mode 2 (A/B replies); any other count selects numeric mode 3.
        /// </summary>
        public override void setType(short ports, short positions)
        {
            m_iActuatorMode = (positions == 2) ? 2 : 3;
            m_iNumberOfPorts = ports;
        }
    }
}
