/*
 * Event data carrying a script name, settable only at construction.
 */
using System;

namespace Obmevan.CordovaLib
{
    public class ScriptCallback : EventArgs
    {
        public string ScriptName { get; private set; }

        public ScriptCallback(string function)
        {
            ScriptName = function;
        }
    }
}
