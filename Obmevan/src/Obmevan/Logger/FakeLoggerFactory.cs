/*
 * Hands out FakeLoggers without any UI: the system log is made once in the constructor and reused,
 * while each Create returns a new logger and ignores the column names.
 */
using System.Windows.Forms;

namespace Obmevan.Logger
{
    public class FakeLoggerFactory : ILoggerFactory
    {
        private readonly ILogger _systemLogger;

        public FakeLoggerFactory()
        {
            _systemLogger = Create("System", new[] { "Information" });
        } 
        public ILogger GetSystemLog()
        {
            return _systemLogger;
        }
        
        public ILogger Create(string displayName, string[] collumns)
        {
            var logger =  new FakeLogger(displayName);
            
            return logger;
        }
    }
}
