/*
 * ILogger without a user interface: each call writes the prefix, a colon and only the first value
 * to FileLogger's Misc section, ignoring color and further values.
 */
using System.Drawing;
using Obmevan.CordovaLib;

namespace Obmevan.Logger
{
    public class FakeLogger : ILogger
    {
        private readonly string _prefix;

        public FakeLogger(string prefix)
        {            
            _prefix = prefix;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Needs at least one value, since values[0] is read directly.
        /// </summary>
        public void Debug(params string[] values)
        {
            FileLogger.Log( _prefix + ": " + values[0], FileLogger.LogSection.Misc );
        }

        public void Debug(Color color, params string[] values)
        {   
            FileLogger.Log(_prefix + ": " + values[0], FileLogger.LogSection.Misc );
        }

        public void Error(params string[] values)
        {
            FileLogger.Log(_prefix + ": " + values[0], FileLogger.LogSection.Misc );
        }
    }
}
