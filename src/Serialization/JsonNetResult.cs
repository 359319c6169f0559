/*
 * MVC action result that writes Data as JSON to the response through a Json.NET serializer, using
 * optional serializer settings, content type, encoding and formatting set before the framework
 * calls ExecuteResult.
 */
using System;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Mvc;
using System.Text;
using Newtonsoft.Json;
using Jade.Client.Serialization;

namespace Jade.Client.Web.Serialization
{
    public class JsonNetResult : ActionResult
    {
        private Encoding _ContentEncoding;
        private string _ContentType;
        private object _Data;
        /// <summary>
        /// Defaults to Formatting.None, giving compact output unless indented formatting is set.
        /// </summary>
        private Formatting _Formatting;
        /// <summary>
        /// Null when the parameterless constructor is used; passed unchanged to
        /// JsonNet.GetSerializer.
        /// </summary>
        private JsonSerializerSettings _settings;

        public JsonNetResult()
        {
            _settings = null;
        }

        public JsonNetResult(JsonSerializerSettings settings)
        {
            _settings = settings;
        }

        public Encoding ContentEncoding
        {
            get
            {
                return _ContentEncoding;
            }
            set
            {
                _ContentEncoding = value;
            }
        }
        public string ContentType
        {
            get
            {
                return _ContentType;
            }
            set
            {
                _ContentType = value;
            }
        }
        public object Data
        {
            get
            {
                return _Data;
            }
            set
            {
                _Data = value;
            }
        }
        public Formatting Formatting
        {
            get
            {
                return _Formatting;
            }
            set
            {
                _Formatting = value;
            }
        }
        private object _encode;
        [IndexerName("Encode")]
        public object this[string key]
        {
            get
            {
                return _encode;
            }
            set
            {
                _encode = value;
            }
        }
        public override void ExecuteResult(ControllerContext context)
        {
            HttpResponseBase response;
            JsonTextWriter writer;

            // A null context fails fast before any response header is touched.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            response = context.HttpContext.Response;

            response.ContentType = !string.IsNullOrEmpty(ContentType) ? ContentType : "application/json";

            // Without an explicit encoding the response keeps its existing one.
            if (ContentEncoding != null)
            {
                response.ContentEncoding = ContentEncoding;
            }

            // When Data is null nothing is written, yet the content type above is still applied,
            // giving an empty body.
            if (Data != null)
            {
                writer = new JsonTextWriter(response.Output) { Formatting = Formatting };
                JsonNet.GetSerializer(_settings).Serialize(writer, Data);
                // Flush pushes the buffered JSON text into response.Output before the method
                // returns.
                writer.Flush();
            }
        }

        /// <summary>
        /// Shortcut for a result with default settings, default content type and compact
        /// formatting.
        /// </summary>
        public static JsonNetResult GetResult(object data)
        {
            return new JsonNetResult() { Data = data };
        }
    }
}
