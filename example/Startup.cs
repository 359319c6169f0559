using System;
using System.Diagnostics;
using Owin;
using Jade.Client.Web;

namespace Example
{
    public class Startup : ApplicationStartup
    {
        public override void Configure(IAppBuilder app)
        {
            LastRequestCookie.Enabled = true;
        }
    }

    /// <summary>
    /// Found by ApplicationStartup's discovery: writes a line of its own after each logged error.
    /// </summary>
    public class ErrorEventStartUp : IApplicationStartUp
    {
        public void Configure(IAppBuilder app)
        {
            ErrorLogger.SetEventLogger(ex => Trace.WriteLine("Error event: " + ex.GetType().Name));
        }
    }
}
