/*
 * Holds a process-wide switch and reads or writes the Last-Request cookie holding the latest
 * request time in UTC.
 */
using System;
using System.Web;

using Newtonsoft.Json;

using Jade.Client.Environment;

namespace Jade.Client.Web
{
    public class LastRequestCookie
    {
        private static bool _Enabled;
        public static bool Enabled
        {
            get
            {
                return _Enabled;
            }

            set
            {
                _Enabled = value;
            }
        }

        static LastRequestCookie()
        {
            Enabled = false;
        }

        public static HttpCookie Cookie
        {
            get
            {
                return HttpContext.Current.Request.Cookies.Get("Last-Request");
            }
        }

        public static void Add()
        {
            HttpCookie cookie;

            // Json.NET writes the time as a quoted ISO 8601 string; the quotes are stripped so the
            // cookie holds bare date text.
            cookie = new HttpCookie("Last-Request", JsonConvert.SerializeObject(DateTime.UtcNow).Replace("\"", ""));
            // Scoped to the application's virtual directory; HttpOnly is off so client script can
            // read the value.
            cookie.Path =  string.Format("/{0}", ClientEnvironment.VirtualDirectory);
            cookie.HttpOnly = false;
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
    }
}
