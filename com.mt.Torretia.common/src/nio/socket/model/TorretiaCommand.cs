using System;
using java.lang;

namespace com.mt.Torretia.common.nio.socket.model
{
    /// <summary>
    /// client send to the server.
    /// </summary>
    public class TorretiaCommand : java.lang.Object
    {
        /// <summary>
        /// command parameter delimiter
        /// </summary>
        public const string PARAMETER_DELIMITER = ",";

        /// <summary>
        /// command delimiter
        /// </summary>
        private const string COMMAND_DELIMITER = ":";

        /// <summary>
        /// /r
        /// </summary>
        public const string LAST_COMMAND_SYMBOL = "\r";

        /// <summary>
        /// Marks the end of a query. parseCommand cuts the name before the first "?" even when a
        /// ":" comes earlier, so "A:B?" yields "A:B".
        /// </summary>
        private const string COMMAND_END = "?";

        /// <summary>
        /// command 
        /// </summary>
        private string command;

        /// <summary>
        /// command uuid for message tracing 
        /// </summary>
        private string uuid;

        /// <summary>
        /// callbacks waiting for a response 
        /// </summary>
        private java.util.LinkedList callbackList;/* <TorretiaCallback> */

        /// <summary>
        /// when command requires a response and server has not responded yet.. 
        /// </summary>
        private java.lang.Boolean waitForResponse;

        /// <summary>
        /// Only the four-argument int constructor can set DUMMY. The other constructors fix ASCII
        /// or BINARY, and setIsBinary can only move a command to BINARY.
        /// </summary>
        private CmdType type;

        /// <summary>
        /// binary command
        /// </summary>
        private byte[] binaryCommand;

        /// <summary>
        /// reserved key for binary command.
        /// </summary>
        private const string BINARY_COMMAND_KEY = "binary";

        /// <summary>
        /// Is Aux Trace Command.
        /// </summary>
        private java.lang.Boolean auxTraceCommand;

        /// <summary>
        /// Enum of CommandType.
        /// </summary>
        [Serializable()]
        public enum CmdType { ASCII, BINARY, DUMMY }

        /// <summary>
        /// get command 
        /// </summary>
        /// <returns></returns>
        virtual public string getCommand()
        {
            return this.command;
        }

        /// <summary>
        /// returns Torretia Callback from the head od the callback list
        /// </summary>
        /// <returns></returns>
        virtual public TorretiaCallback pollCallback()
        {
            return (TorretiaCallback)callbackList.pollFirst();
        }

        /// <summary>
        /// gets the stored callback(s) when command was released
        /// </summary>
        /// <returns></returns>
        virtual public java.util.LinkedList getCallbackList()/* <TorretiaCallback> */
        {
            return callbackList;
        }

        /// <summary>
        /// when [Binary] returns arraydata otherwise the command name.
        /// the command is cut before the first ? symbol, or else before the first : symbol.
        /// simple commands such as BASIS,TEC1,COOLER_COUNT does not have special characters of :? 
        /// </summary>
        /// <returns>parsed command</returns>
        virtual public string parseCommand()
        {
            // The instance form checks type, not content. A command built from bytes is always
            // rendered as a byte list, even when those bytes happen to contain "?" or ":".
            if (!getIsBinary().booleanValue())
            {
                //command can be contaminated by separators and end of command signal. so sanitize it..
                int i_end = this.command.IndexOf(COMMAND_END);
                int i_de = this.command.IndexOf(COMMAND_DELIMITER);

                // "?" wins over ":" whatever their order. For "JCR:STATUS?", i_end is 10, so the
                // result is "JCR:STATUS" and the text before the ":" is kept.
                if (i_end != -1)
                {
                    return this.command.Substring(0, (i_end) - (0));// without ?
                }
                else if (i_de != -1)
                {
                    return this.command.Substring(0, i_de);
                }
                //simple commands - STOP ROWS etc.
                return this.command;
            }
            else
            {
                //binary
                StringBuilder binaryCommand = new StringBuilder(BINARY_COMMAND_KEY);
                binaryCommand.append("[");
                // Fails with a null reference if a BINARY command has a null byte array, for
                // example after setBinaryCommand(null) or a DUMMY/BINARY type given without bytes.
                foreach (var bCmd in this.binaryCommand)
                {
                    // Bytes are shown signed so they read the same as on the Java side. 0xFF
                    // prints as -1, so { 0x01, 0xFF } becomes "binary[1,-1,]" with a trailing
                    // comma.
                    int a = (sbyte)bCmd;
                    binaryCommand.append(a);
                    binaryCommand.append(",");
                }
                binaryCommand.append("]");
                return binaryCommand.toString();
            }
        }

        /// <summary>
        /// whether we need callback response
        /// </summary>
        /// <returns></returns>
        virtual public java.lang.Boolean getWaitForResponse()
        {
            return this.waitForResponse;
        }

        /// <summary>
        /// parse the given command the same way as an ascii command.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>parsed command</returns>
        public static string parseCommand(string command)
        {
            // The static form has no binary branch and no "\r" handling. It throws on a null
            // argument, and an empty string comes back unchanged.
            int i_end = command.IndexOf(COMMAND_END);
            int i_de = command.IndexOf(COMMAND_DELIMITER);

            if (i_end != -1)
            {
                return command.Substring(0, i_end);
            }
            else if (i_de != -1)
            {
                return command.Substring(0, i_de);
            }
            return command;
        }

        /// <summary>
        /// whether the command has the : delimiter
        /// </summary>
        /// <returns></returns>
        virtual public bool isControlCommand()
        {
            // Any ":" makes this true, including queries such as "JCR:STATUS?". This method and
            // isSimpleCommand are not exclusive with a "?" check.
            return this.command.IndexOf(COMMAND_DELIMITER) != -1;
        }

        /// <summary>
        /// whether the command has neither : nor ?
        /// </summary>
        /// <returns></returns>
        virtual public bool isSimpleCommand()
        {
            return this.command.IndexOf(COMMAND_DELIMITER) == -1 && this.command.IndexOf(COMMAND_END) == -1;
        }

        /// <summary>
        /// client sent command to server. command has a callback to determine command behavior when response is arrived.
        /// It is important to have matching command uuid(s) 
        /// </summary>
        /// <param name="command">command to server ex. jcr:status?</param>
        /// <param name="uuid">command uuid</param>
        /// <param name="callback">script routine to be executed when response is arrived</param>
        public TorretiaCommand(string command, string uuid, TorretiaCallback callback)
        {//default is AsciiCommand(JCR) with waitForResponse = true
         //always append command with /r for the protocol    
            this.command = (command.EndsWith("\r")) ? command : command + "\r";
            this.callbackList = new java.util.LinkedList();
            // The list starts with exactly this callback, even when it is null. addCallback
            // appends later ones, so pollCallback hands them out oldest first.
            this.callbackList.addFirst(callback);
            this.uuid = uuid;
            this.waitForResponse = java.lang.Boolean.valueOf(true);
            this.type = CmdType.ASCII;
            this.auxTraceCommand = java.lang.Boolean.valueOf(false);
        }

        /// <summary>
        /// binary command.
        /// command has a callback to determine command behavior when response is arrived. 
        /// </summary>
        /// <param name="command">binary data</param>
        /// <param name="uuid">command uuid</param>
        /// <param name="callback">script routine to be executed when response is arrived</param>
        public TorretiaCommand(byte[] command, string uuid, TorretiaCallback callback)
        {
            this.callbackList = new java.util.LinkedList();
            //there is no \r for binary data..
            this.binaryCommand = command;
            // This decodes with the machine's default code page and is kept only for text lookups.
            // The bytes actually held for sending are binaryCommand, unchanged and not copied.
            this.command = System.Text.Encoding.Default.GetString(command);
            this.callbackList.addFirst(callback);
            this.uuid = uuid;
            this.waitForResponse = java.lang.Boolean.valueOf(true);
            this.type = CmdType.BINARY;
            this.auxTraceCommand = java.lang.Boolean.valueOf(false);
        }

        /// <summary>
        /// Asynchronous command.
        /// </summary>
        /// <param name="command">command to server</param>
        /// <param name="uuid">command uuid</param>
        /// <param name="callback">command callback/routine to be executed when response is arrived </param>
        /// <param name="type">index of the command type</param>
        public TorretiaCommand(string command, string uuid, TorretiaCallback callback, int type)
        {
            this.command = (command.EndsWith("\r")) ? command : command + "\r";
            this.callbackList = new java.util.LinkedList();
            this.callbackList.addFirst(callback);
            this.uuid = uuid;
            // This is the only constructor that does not expect a reply. The int is cast straight
            // to CmdType (0 ASCII, 1 BINARY, 2 DUMMY), and values outside that range are kept as
            // they are without an error.
            this.waitForResponse = java.lang.Boolean.valueOf(false);
            // A BINARY type set here has no byte array, so parseCommand would fail on such a
            // command.
            this.type = (CmdType)System.Enum.ToObject(typeof(CmdType), type);
            this.auxTraceCommand = java.lang.Boolean.valueOf(false);
        }

        /// <summary>
        /// Client sent (JCP) command to server. command has a callback to determine command behavior when response is arrived.
        /// It is important to have matching command uuid(s) 
        /// </summary>
        /// <param name="command">command to server</param>
        /// <param name="uuid">command uuid</param>
        /// <param name="callback">command callback/routine to be executed when response is arrived </param>
        /// <param name="isAux">whether the command is Aux</param>
        public TorretiaCommand(string command, string uuid, TorretiaCallback callback, bool isAux)
        {
            int isA = isAux ? 1 : 0;
            //always append command with /r for the protocol    
            this.command = (command.EndsWith("\r")) ? command : command + "\r";
            this.callbackList = new java.util.LinkedList();
            this.callbackList.addFirst(callback);
            this.uuid = uuid;
            this.waitForResponse = java.lang.Boolean.valueOf(true);
            this.type = CmdType.ASCII;
            this.auxTraceCommand = java.lang.Boolean.valueOf(isA == 1 ? true : false);
        }

        /// <summary>
        /// Client sent (JCP) command to server. command has a callback to determine command behavior when response is arrived.
        /// It is important to have matching command uuid(s) 
        /// </summary>
        /// <param name="command">command to server</param>
        /// <param name="uuid">command uuid</param>
        /// <param name="callback">command callback/routine to be executed when response is arrived </param>
        /// <param name="isAux">whether the command is Aux</param>
        public TorretiaCommand(byte[] command, string uuid, TorretiaCallback callback, bool isAux)
        {
            int isA = isAux ? 1 : 0;
            this.callbackList = new java.util.LinkedList();
            //there is no \r for binary data..
            this.binaryCommand = command;
            this.command = System.Text.Encoding.Default.GetString(command);
            this.callbackList.addFirst(callback);
            this.uuid = uuid;
            this.waitForResponse = java.lang.Boolean.valueOf(true);
            this.type = CmdType.BINARY;
            this.auxTraceCommand = java.lang.Boolean.valueOf(isA == 1 ? true : false);
        }

        /// <summary>
        /// No "\r" is added here, unlike the constructors. A value set through this method goes out
        /// exactly as given.
        /// </summary>
        virtual public void setCommand(string command)
        {
            this.command = command;
        }

        /// <summary>
        /// when multiple same command is sent and added in the list 
        /// </summary>
        /// <param name="callback"></param>
        virtual public void addCallback(TorretiaCallback callback)
        {
            this.callbackList.addLast(callback);
        }

        /// <summary>
        /// The list is taken by reference, not copied. Later changes made through either owner are
        /// seen by both.
        /// </summary>
        virtual public void setCallbackList(java.util.LinkedList callbackList)/* <TorretiaCallback> */
        {
            this.callbackList = callbackList;
        }

        virtual public string getUuid()
        {
            return this.uuid;
        }

        virtual public void setUuid(string uuid)
        {
            this.uuid = uuid;
        }

        virtual public void setWaitForResponse(java.lang.Boolean waitForResponse)
        {
            this.waitForResponse = waitForResponse;
        }

        virtual public byte[] getBinaryCommand()
        {
            return this.binaryCommand;
        }

        virtual public void setBinaryCommand(byte[] binaryCommand)
        {
            this.binaryCommand = binaryCommand;
        }

        virtual public CmdType getType()
        {
            return this.type;
        }

        /// <summary>
        /// Only a true argument switches the command to BINARY. False leaves the type as it is, and
        /// nothing switches it back.
        /// </summary>
        virtual public void setIsBinary(java.lang.Boolean isBinary)
        {
            if (java.lang.Boolean.TRUE.equals(isBinary))
            {
                this.type = CmdType.BINARY;
            }
        }

        virtual public java.lang.Boolean getIsBinary()
        {
            return java.lang.Boolean.valueOf(this.type == CmdType.BINARY);
        }

        virtual public java.lang.Boolean getIsAux()
        {
            return auxTraceCommand;
        }
    }
}
