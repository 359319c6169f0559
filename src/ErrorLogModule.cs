/*
 * Sends each unhandled request error, read from the server's last error, to ErrorLogger under this
 * module's type.
 */
using System;
using System.Web;

namespace Jade.Client.Web
{
    public class ErrorLogModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.Error += new EventHandler(OnError);
        }

        public void Dispose()
        {
        }

        private void OnError(object sender, EventArgs e)
        {
            var ex = HttpContext.Current.Server.GetLastError();
            ErrorLogger.Log<ErrorLogModule>(ex);
        }
    }
}
