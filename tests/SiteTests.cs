/*
 * End-to-end tests against the example site. The Site fixture launches the site with a shell
 * script on port 8490 and polls until site.css answers, and SiteTests shares that one instance
 * across all of its tests. The tests check the JSON output and the Last-Request cookie. They also
 * check the trace log written to App_Data/trace.log, and that only page requests create the
 * database file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Jade.Client.Web.Tests
{
    /// <summary>
    /// Serves the example site through example/start for the tests, and stops it after them.
    /// </summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// Four levels up from the test binary folder. The start script and the App_Data files are
        /// both resolved from here.
        /// </summary>
        public static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example"));

        /// <summary>
        /// Cookies are turned off, so each request carries only the Cookie header that Send sets.
        /// Relative paths resolve under /jade/.
        /// </summary>
        public readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseCookies = false }) { BaseAddress = new Uri("http://127.0.0.1:8490/jade/") };

        /// <summary>
        /// Started as a field initializer, so the process is already running when the constructor
        /// begins polling.
        /// </summary>
        private readonly Process _Start = Process.Start(new ProcessStartInfo("sh", Path.Combine(Folder, "start") + " 8490") { UseShellExecute = false });

        public Site()
        {
            // Waits one second between attempts. The test fails if the script exits or after 300
            // attempts.
            for (var waited = 0; ; waited++)
            {
                Assert.False(_Start.HasExited || waited == 300, "The example site did not start.");
                // While the site boots, refused connections surface from .Result as
                // AggregateException and simply lead to another wait.
                try
                {
                    if (Client.GetAsync("site.css").Result.IsSuccessStatusCode)
                    { return; }
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(1000);
            }
        }

        public void Dispose()
        {
            // Sends SIGTERM to the script's process, then waits for both the kill command and the
            // script to exit.
            Process.Start("kill", "-TERM " + _Start.Id).WaitForExit();
            _Start.WaitForExit();
        }
    }

    public class SiteTests : IClassFixture<Site>
    {
        private readonly HttpClient _Client;

        public SiteTests(Site site)
        {
            _Client = site.Client;
        }

        private HttpResponseMessage Send(string path, string header, string value)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            // Headers such as Cookie and User-Agent are added raw, without the client parsing
            // them.
            request.Headers.TryAddWithoutValidation(header, value);
            return _Client.SendAsync(request).Result;
        }

        private static string ReadLog()
        {
            var path = Path.Combine(Site.Folder, "App_Data/trace.log");
            if (!File.Exists(path))
            { return ""; }

            // FileShare.ReadWrite lets the file be opened while the site still holds it for
            // writing.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            { return reader.ReadToEnd(); }
        }

        [Fact]
        public void IndexWritesJson()
        {
            var response = _Client.GetAsync("Home/Index").Result;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
            Assert.Equal("{\"Name\":\"Jade\",\"Parts\":[\"session\",\"cookie\",\"error log\"]}", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void LastRequestCookieIsStampedUnlessExpired()
        {
            // One-second margins on either side absorb timing and rounding differences between the
            // test and the server.
            var before = DateTime.UtcNow.AddSeconds(-1);
            var cookie = Send("Home/Index", "Cookie", "Last-Request=old").Headers.GetValues("Set-Cookie").Single(c => c.StartsWith("Last-Request="));

            // The value must be a UTC round-trip timestamp, and the cookie path must be exactly
            // /jade.
            var match = Regex.Match(cookie, @"^Last-Request=(\d{4}-\d\d-\d\dT[\d:.]+Z); path=/jade$");
            Assert.True(match.Success, cookie);
            Assert.InRange(DateTime.Parse(match.Groups[1].Value, null, System.Globalization.DateTimeStyles.RoundtripKind), before, DateTime.UtcNow.AddSeconds(1));

            // A request whose cookie value is "expired" gets no new Last-Request cookie.
            var expired = Send("Home/Index", "Cookie", "Last-Request=expired");
            Assert.DoesNotContain(expired.Headers.GetValues("Set-Cookie"), c => c.StartsWith("Last-Request="));
        }

        [Fact]
        public void ErrorIsLoggedThenHandledAnd404Skipped()
        {
            // Only the text appended after this offset is checked, because the log file persists
            // between runs.
            var before = ReadLog().Length;

            Assert.Equal(HttpStatusCode.InternalServerError, Send("Home/Fail", "User-Agent", "jade-tests").StatusCode);

            var log = ReadLog();
            // Expected entry: a line containing Error, a blank line, the '=' rule, then the agent
            // and URL lines. After that come the '-' rule and the exception, the closing rule, and
            // an "Error event:" line naming the exception type.
            Assert.Matches(@"^[^\n]*Error[^\n]*\n\n={120}\nAgent: jade-tests\nURL: http://127\.0\.0\.1:8490/jade/Home/Fail\n[\s\S]*-{120}\nSystem\.InvalidOperationException: The example action failed\.\n[\s\S]*\n={120}\n\nError event: InvalidOperationException\n$", log.Substring(before));

            Assert.Equal(HttpStatusCode.NotFound, Send("Missing/Index", "User-Agent", "jade-tests").StatusCode);
            // An unchanged log shows that the 404 was not written.
            Assert.Equal(log, ReadLog());
        }

        [Fact]
        public void OnlyPagesOpenTheDatabase()
        {
            var database = Path.Combine(Site.Folder, "App_Data/jade.db");
            // The file is deleted first so the checks below show whether these particular requests
            // create it.
            File.Delete(database);

            Send("site.css", "Accept", "*/*");
            Send("Home/Index", "Accept", "text/css");
            Assert.False(File.Exists(database));

            Send("Home/Index", "Accept", "*/*");
            Assert.True(File.Exists(database));
        }
    }
}
