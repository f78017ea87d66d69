/*
 * Models a message with text and titled fields and serializes it with System.Text.Json into a JSON
 * HTTP body. The JsonPropertyName attributes supply the keys.
 */
namespace Welrito.Common.SlackCommunication
{
    using System.Collections.Generic;
    using System.Text;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    using System.Net.Http;

    public class SlackMessage
    {
        [JsonPropertyName("text")]
        public string Text { get; set; }

        [JsonPropertyName("fields")]
        public List<SlackMessageField> Fields { get; set; } = new List<SlackMessageField>();

        public HttpContent ToHttpContent()
        {
            return new StringContent(JsonSerializer.Serialize(this), Encoding.UTF8, "application/json");
        }
    }

    public class SlackMessageField
    {
        [JsonPropertyName("title")]
        public string Title { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }

        /// <summary>
        /// Defaults to true, so each field is written as "short": true unless it is set otherwise.
        /// </summary>
        [JsonPropertyName("short")]
        public bool Short { get; set; } = true;
    }
}
