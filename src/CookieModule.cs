/*
 * Before each handler runs, refreshes the Last-Request response cookie when that feature is
 * enabled.
 */
using System;
using System.Web;

namespace Jade.Client.Web
{
    public class CookieModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.PreRequestHandlerExecute += new EventHandler(OnPreRequestHandlerExecute);
        }

        public void Dispose()
        {
        }

        private void OnPreRequestHandlerExecute(object sender, EventArgs e)
        {
            if (LastRequestCookie.Enabled)
            {
                // Adds the cookie unless the request already carries one whose value is exactly
                // "expired"; a missing cookie or a null value still adds it.
                if (!(!(LastRequestCookie.Cookie == null || LastRequestCookie.Cookie.Value == null) && LastRequestCookie.Cookie.Value == "expired"))
                { LastRequestCookie.Add(); }
            }
        }
    }
}
