/*
 * Packages a Newtonsoft JSON token as an HTTP request body.
 */
namespace Welrito.Common.Json
{
    using System.Text;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using System.Net.Http;

    public static class JTokenExtensions
    {
        public static StringContent ToHttpContent(
            this JToken json,
            Formatting formatting = Formatting.None,
            Encoding encoding = null,
            string mediaType = "application/json")
        {
            json.CheckNonNull(nameof(json));
            // Defaults to compact output, UTF-8 and the application/json media type. StringContent
            // adds the charset to the Content-Type header.
            return new StringContent(json.ToString(formatting), encoding ?? Encoding.UTF8, mediaType);
        }
    }
}
