/*
 * Holds one broadcast request as a mutable name, port and command, set by the constructor and
 * readable or replaceable through getter and setter pairs. No checks are made, so null values and
 * any port number are accepted.
 */
using System;
namespace com.mt.Torretia.common.broadcasting
{
    public class BroadcastRequest : global::java.lang.Object
    {
        private global::System.String name;
        private int port;
        /// <summary>
        /// The array is stored and returned as the same object, not a copy, so changing its bytes
        /// elsewhere changes what this request holds and what isRequest compares.
        /// </summary>
        private byte[] command;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BroadcastRequest(global::System.String name, int port, byte[] command)
        {
            this.name = name;
            this.port = port;
            this.command = command;
        }

        public virtual global::System.String getName()
        {
            return name;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void setName(global::System.String name)
        {
            this.name = name;
        }

        public virtual int getPort()
        {
            return port;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void setPort(int port)
        {
            this.port = port;
        }

        public virtual byte[] getCommand()
        {
            return command;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void setCommand(byte[] command)
        {
            this.command = command;
        }
    }
}
