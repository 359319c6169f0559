using System;

namespace Jade.Logging
{
    /// <summary>
    /// Hands out loggers named for the type that logs.
    /// </summary>
    public static class LogManager
    {
        public static Logger GetLogger<T>()
        {
            return new Logger(typeof(T).FullName);
        }
    }
}
