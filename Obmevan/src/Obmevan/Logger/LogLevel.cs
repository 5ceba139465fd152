namespace Obmevan.Logger
{
    /// <summary>
    /// The level a logger is made for; its name is the logger's column.
    /// </summary>
    public enum LogLevel
    {
        Information
    }

    public static class LoggerFactoryExtensions
    {
        public static ILogger Create(this ILoggerFactory factory, string displayName, LogLevel level)
        {
            return factory.Create(displayName, level.ToString());
        }
    }
}
