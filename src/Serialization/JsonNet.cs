using System;
using Newtonsoft.Json;

namespace Jade.Client.Serialization
{
    public static class JsonNet
    {
        /// <summary>
        /// Builds a serializer from the given settings; null settings give the default serializer.
        /// </summary>
        public static JsonSerializer GetSerializer(JsonSerializerSettings settings)
        {
            if (settings == null)
            { return JsonSerializer.CreateDefault(); }

            return JsonSerializer.Create(settings);
        }
    }
}
