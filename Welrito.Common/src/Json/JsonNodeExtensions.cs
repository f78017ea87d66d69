/*
 * Packages a System.Text.Json node as an HTTP request body, in the same shape as the
 * Newtonsoft-based ToHttpContent.
 */
namespace Welrito.Common.Json
{
    using System.Text;
    using System.Text.Json;
    using System.Text.Json.Nodes;

    using System.Net.Http;

    public static class JsonNodeExtensions
    {
        public static StringContent ToHttpContent(
            this JsonNode json,
            JsonSerializerOptions options = null,
            Encoding encoding = null,
            string mediaType = "application/json")
        {
            json.CheckNonNull(nameof(json));
            // Null options means the serializer's default settings, and a null encoding falls back
            // to UTF-8.
            return new StringContent(json.ToJsonString(options), encoding ?? Encoding.UTF8, mediaType);
        }
    }
}
