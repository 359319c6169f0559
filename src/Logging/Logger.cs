using System;
using System.Diagnostics;

namespace Jade.Logging
{
    /// <summary>
    /// Writes entries through System.Diagnostics.Trace, so the trace listeners in the
    /// application's config decide where they land.
    /// </summary>
    public class Logger
    {
        private readonly string _Name;

        public Logger(string name)
        {
            _Name = name;
        }

        /// <summary>
        /// Writes the message as an error entry, prefixed with the logger's name.
        /// </summary>
        public void Error(string message)
        {
            Trace.TraceError("{0}: {1}", _Name, message);
        }
    }
}
