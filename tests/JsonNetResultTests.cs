/*
 * Runs JsonNetResult.ExecuteResult against a real HttpResponse that writes into a StringWriter,
 * then checks the body, content type and encoding it sets.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using Xunit;
using Jade.Client.Web.Serialization;

namespace Jade.Client.Web.Tests
{
    public class JsonNetResultTests
    {
        private readonly StringWriter _Body = new StringWriter();
        private readonly HttpResponse _Response;
        private readonly ControllerContext _Context;

        public JsonNetResultTests()
        {
            // Backing the response with the StringWriter lets the tests read the written body
            // directly.
            _Response = new HttpResponse(_Body);
            var http = new HttpContext(new HttpRequest("", "http://localhost/", ""), _Response);
            _Context = new ControllerContext { HttpContext = new HttpContextWrapper(http) };
        }

        [Fact]
        public void WritesDataWithFormattingAndSettings()
        {
            var settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
            // The empty ContentType falls back to application/json. The Ignore setting drops Gap,
            // and Indented formatting gives the two-space layout asserted below.
            var result = new JsonNetResult(settings) { Data = new { Name = "jade", Gap = (string)null }, Formatting = Formatting.Indented, ContentType = "", ContentEncoding = Encoding.Unicode };

            result.ExecuteResult(_Context);

            Assert.Equal("{" + System.Environment.NewLine + "  \"Name\": \"jade\"" + System.Environment.NewLine + "}", _Body.ToString());
            Assert.Equal("application/json", _Response.ContentType);
            Assert.Equal(Encoding.Unicode, _Response.ContentEncoding);
        }

        [Fact]
        public void NullDataWritesNothing()
        {
            // Data is left null, so no body is written, yet the non-empty ContentType is still
            // applied to the response.
            var result = new JsonNetResult { ContentType = "text/plain" };

            result.ExecuteResult(_Context);

            Assert.Equal("", _Body.ToString());
            Assert.Equal("text/plain", _Response.ContentType);
        }
    }
}
