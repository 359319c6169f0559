/*
 * Logs exceptions as a text block that frames request details and the full exception between
 * divider lines, then passes the exception to one optional callback. Null exceptions and HTTP 404
 * errors are dropped before anything is written.
 */
using System;
using System.Web;
using System.Text;
using Jade.Logging;

namespace Jade.Client.Web
{
    public sealed class ErrorLogger
    {
        /// <summary>
        /// Single process-wide callback; each SetEventLogger call replaces it, and null turns it
        /// off.
        /// </summary>
        private static Action<Exception> EventLogger;

        private const bool IsDebug = false;

        private static readonly string OUTER_DIVIDER = new string('=', 120);
        private static readonly string INNER_DIVIDER = new string('-', 120);

        private static HttpContext Context { get { return HttpContext.Current; } }
        private static HttpRequest Request { get { return HttpContext.Current.Request; } }

        public static void Log<T>(Exception ex)
        {
            if (ex != null && !Is404(ex))
            {
                // The logger is keyed by the caller's type argument, so entries are grouped under
                // the reporting class.
                var logger = LogManager.GetLogger<T>();
                var message = FormatMessage(ex);

                logger.Error(message);
                
                // Runs only after the text entry is written; an exception thrown by the callback
                // reaches the caller of Log.
                if (EventLogger != null)
                { EventLogger(ex); }
            }
        }

        public static void SetEventLogger(Action<Exception> handler)
        {
            EventLogger = handler;
        }

        private static string FormatMessage(Exception ex)
        {
            var sb = new StringBuilder();

            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine(OUTER_DIVIDER);

            // Context is checked before Request because the Request property reads
            // HttpContext.Current.Request and would fail on a null context.
            if (Context == null)
            {
                sb.AppendLine("HTTP CONTEXT IS NOT AVAILABLE");
                sb.AppendLine();
            }
            else
            {
                if (Request != null)
                {
                    sb.AppendFormat("Agent: {0}", Request.UserAgent);
                    sb.AppendLine();

                    sb.AppendFormat("URL: {0}", Request.Url);
                    sb.AppendLine();
                }

                if (Context.User != null && Context.User.Identity != null)
                {
                    sb.AppendFormat("User: {0}", Context.User.Identity.Name);
                    sb.AppendLine();
                }

                if (Context.Session != null)
                {
                    sb.AppendFormat("Session: {0}", Context.Session.SessionID);
                    sb.AppendLine();
                }
            }

            sb.AppendLine(INNER_DIVIDER);

            // Exception.ToString includes the type, message, stack trace and inner exceptions.
            sb.AppendLine(ex.ToString());

            sb.AppendLine(OUTER_DIVIDER);

            return sb.ToString();
        }

        private static string GetURL()
        {
            if (Context == null)
            { return null; }

            if (Request == null)
            { return null; }

            return Request.Url.ToString();
        }

        private static bool Is404(Exception ex)
        {
            // Only HttpException carries a status code; any other exception type counts as not
            // 404.
            var e = ex as HttpException;

            if (e == null)
            { return false; }

            return e.GetHttpCode() == 404;
        }
        

    }
}
