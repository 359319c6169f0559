/*
 * Binds a database session at the start of each request and unbinds it at the end, skipping the
 * bind for listed static-file extensions and for requests accepting script or stylesheet types.
 */
using System;
using System.Web;
using System.Collections.Generic;

using Jade.Client.Web;
using Jade.Data;

namespace Jade.Client.Web
{
    /// <summary>
    /// Binds database sessions to the lifecycle of HTTP requests
    /// </summary>
    public class SessionModule : IHttpModule
    {
        private static readonly HashSet<string> _extensions = new HashSet<string>()
        {
            ".axd"
            , ".css"
            , ".gif"
            , ".htm"
            , ".html"
            , ".jpg"
            , ".js"
            , ".png"
        };

        private static readonly HashSet<string> _acceptTypes = new HashSet<string>()
        {
            "application/javascript"
            , "text/css"
        };

        public void Init(HttpApplication context)
        {
            context.BeginRequest += new EventHandler(OnBeginRequest);
            context.EndRequest += new EventHandler(OnEndRequest);
        }

        public void Dispose()
        {
        }

        private void OnBeginRequest(object sender, EventArgs e)
        {
            var request = HttpContext.Current.Request;

            var URLExtension = System.IO.Path.GetExtension(request.Url.AbsolutePath);

            // Returns when the extension is present and listed; lowercasing lets "/site.CSS" match
            // ".css", while "/home/index" has no extension and goes on.
            if (!(string.IsNullOrWhiteSpace(URLExtension) || !_extensions.Contains(URLExtension.ToLower())))
            { return; }

            if (request.AcceptTypes != null)
            {
                foreach (var acceptType in request.AcceptTypes)
                {
                    // Exact, case-sensitive match, so an Accept entry carrying parameters such as
                    // a q value does not count.
                    if (_acceptTypes.Contains(acceptType))
                    { return; }
                }
            }

            SessionManager.BindSession();
        }

        private void OnEndRequest(object sender, EventArgs e)
        {
            // Runs for every request, including ones that skipped binding.
            SessionManager.UnbindSession();
        }
    }
}
