/*
 * Converts a chat message request between the model and JSON for both Newtonsoft.Json and
 * System.Text.Json. The attributes on the class pick one converter per stack, and each converter
 * forwards to the model's matching Write or static Deserialize method. Reading first loads the
 * whole object with JObject.Load or JsonDocument.ParseValue. It then scans for "content" and
 * builds the model through the public constructor, so both stacks reject a missing or null content
 * in the same way. Writing always emits an object with one property.
 */
using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Holds the single text sent as a chat message. Both serializer stacks emit {"content": ...}.
    /// </summary>
    [JsonConverter(typeof(TeacherChatMessageRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(TeacherChatMessageRequestConverter))]
    public class TeacherChatMessageRequest : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="TeacherChatMessageRequest"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="content"/> is null. </exception>
        public TeacherChatMessageRequest(string content)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            Content = content;
        }

        /// <summary>
        /// Unlike the constructor, the setter has no null check, so Content can become null after
        /// construction and reach either Write method that way.
        /// </summary>
        public string Content { get; set; }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("content");
            writer.WriteStringValue(Content);
            writer.WriteEndObject();
        }

        internal static TeacherChatMessageRequest DeserializeTeacherChatMessageRequest(JToken element)
        {
            string content = default;
            // Properties other than "content" are skipped, and if "content" appears more than
            // once, the last value overwrites the earlier ones.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("content"))
                {
                    content = property.Item2.GetString();
                }
            }
            // The public constructor is used, so a payload with no "content", or with "content":
            // null, throws ArgumentNullException instead of returning an empty request.
            return new TeacherChatMessageRequest(content);
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("content");
            writer.WriteStringValue(Content);
            writer.WriteEndObject();
        }

        internal static TeacherChatMessageRequest DeserializeTeacherChatMessageRequest(JsonElement element)
        {
            string content = default;
            // The loop matches fields the same way as the JToken reader: unknown names are ignored
            // and the last "content" wins.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("content"))
                {
                    // JsonElement.GetString returns null for a JSON null but throws
                    // InvalidOperationException for a number, object or other non-string token.
                    content = property.Value.GetString();
                }
            }
            // A null content here reaches the public constructor and throws ArgumentNullException,
            // as in the JToken reader.
            return new TeacherChatMessageRequest(content);
        }

        internal class TeacherChatMessageRequestNewtonsoftConverter : JsonConverter<TeacherChatMessageRequest>
        {
            public override void WriteJson(JsonWriter writer, TeacherChatMessageRequest? model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override TeacherChatMessageRequest ReadJson(JsonReader reader, Type typeToConvert, TeacherChatMessageRequest? existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // A JSON null at this position, as WriteJson writes for a null model, is returned
                // as null before JObject.Load.
                return DeserializeTeacherChatMessageRequest(JObject.Load(reader));
            }
        }

        internal class TeacherChatMessageRequestConverter : System.Text.Json.Serialization.JsonConverter<TeacherChatMessageRequest>
        {
            public override void Write(Utf8JsonWriter writer, TeacherChatMessageRequest model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override TeacherChatMessageRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // There is no null check here because System.Text.Json returns null for a null
                // token of a reference type without calling Read, unless HandleNull is overridden.
                // ParseValue consumes the whole value, so the reader ends past it as a converter's
                // Read requires.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeTeacherChatMessageRequest(document.RootElement);
            }
        }
    }
}
