/*
 * Checks ErrorLogger.Log by capturing System.Diagnostics.Trace output in a string. An entry
 * written outside a web request is framed by rules of '=' and '-' and then passed to the handler
 * set with SetEventLogger. Null and HTTP 404 errors produce no output and never reach the handler.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using Xunit;
using Jade.Client.Web;

namespace Jade.Client.Web.Tests
{
    public class ErrorLoggerTests : IDisposable
    {
        private readonly StringWriter _Log = new StringWriter();
        private readonly TextWriterTraceListener _Listener;

        public ErrorLoggerTests()
        {
            _Listener = new TextWriterTraceListener(_Log);
            // Trace listeners and the event handler are process-wide, so Dispose removes this
            // listener and clears the handler to keep tests apart.
            Trace.Listeners.Add(_Listener);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(_Listener);
            ErrorLogger.SetEventLogger(null);
        }

        [Fact]
        public void LogsOutsideARequestThenRunsTheEventHandler()
        {
            var ex = new InvalidOperationException("broken job");
            string seenByHandler = null;
            // The handler copies the log at the moment it runs, which proves the entry was fully
            // written before the handler was called.
            ErrorLogger.SetEventLogger(e => seenByHandler = _Log.ToString());

            ErrorLogger.Log<ErrorLoggerTests>(ex);

            var entry = _Log.ToString();
            var outer = new string('=', 120);
            Assert.Contains(outer + System.Environment.NewLine + "HTTP CONTEXT IS NOT AVAILABLE", entry);
            // Expected shape: a 120-character '=' rule, a context header, a 120-character '-'
            // rule, the exception text, then the closing '=' rule.
            Assert.Contains(new string('-', 120) + System.Environment.NewLine + ex + System.Environment.NewLine + outer, entry);
            Assert.Contains(typeof(ErrorLoggerTests).FullName, entry);
            Assert.Equal(entry, seenByHandler);

            // With the handler cleared, logging still writes the entry, but seenByHandler keeps
            // its earlier value.
            ErrorLogger.SetEventLogger(null);
            ErrorLogger.Log<ErrorLoggerTests>(new HttpException(500, "server error"));
            Assert.Contains("server error", _Log.ToString().Substring(entry.Length));
            Assert.Equal(entry, seenByHandler);
        }

        [Fact]
        public void SkipsNullAnd404()
        {
            var handled = false;
            ErrorLogger.SetEventLogger(e => handled = true);

            ErrorLogger.Log<ErrorLoggerTests>(null);
            ErrorLogger.Log<ErrorLoggerTests>(new HttpException(404, "missing"));

            Assert.Equal("", _Log.ToString());
            Assert.False(handled);
        }
    }
}
