/*
 * Logging contracts: a factory returns the system log or creates a named log with columns, and
 * loggers take string values, optionally with a colour.
 */
using System;
using System.Drawing;

namespace Obmevan.Logger
{
    public interface ILoggerFactory
    {
        ILogger GetSystemLog();
        ILogger Create(string displayName, params string[] collumns);
    }

    public interface ILogger : IDisposable
    {
        void Debug(params string[] values);
        void Debug(Color color, params string[] values);
        void Error(params string[] values);
    }
}
