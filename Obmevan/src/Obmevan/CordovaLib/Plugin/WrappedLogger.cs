/*
 * Implements TorretiaLogger by printing debug messages to the console; dispose does nothing.
 */
using System;
using com.mt.Torretia.common.nio.socket.model;

namespace Obmevan.CordovaLib.Plugin
{
    public class WrappedLogger : TorretiaLogger
    {
        #region TorretiaLogger Members

        public void debug( string message )
        {
            Console.WriteLine( message );
        }

        public void dispose()
        {
        }

        #endregion
    }
}
