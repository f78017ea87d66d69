/*
 * Models a two-field result, a string id and an integer status, that can be turned into JSON and
 * back through either Newtonsoft.Json or System.Text.Json. Each library is bound to the class by
 * its attribute and a nested converter. Each converter passes writing to a Write method and
 * reading to the matching DeserializeTeacherChatAssistantResponse overload. Both paths emit and
 * accept the same two property names, so output from one library can be read by the other.
 */
using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(TeacherChatAssistantResponseNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(TeacherChatAssistantResponseConverter))]
    public class TeacherChatAssistantResponse : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="TeacherChatAssistantResponse"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="id"/> is null. </exception>
        public TeacherChatAssistantResponse(string id, int status)
        {
            // Only id is checked; status is a value type, so any int, including 0, is accepted.
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            Id = id;
            Status = status;
        }

        public string Id { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// Newtonsoft-side writer used by the converter below; it emits an object with id then
        /// status, in that fixed order.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("status");
            writer.WriteNumberValue(Status);
            writer.WriteEndObject();
        }

        internal static TeacherChatAssistantResponse DeserializeTeacherChatAssistantResponse(JToken element)
        {
            string id = default;
            int status = default;
            // Unknown properties are skipped, and a repeated name overwrites the earlier value. If
            // status never appears it stays 0. If id never appears it stays null, and the public
            // constructor call below throws ArgumentNullException.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetString();
                }
                else if (property.NameEquals("status"))
                {
                    status = property.Item2.GetInt32();
                }
            }
            return new TeacherChatAssistantResponse(id, status);
        }

        /// <summary>
        /// Reachable only through the IUtf8JsonSerializable interface; it writes the same shape as
        /// the Newtonsoft Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("status");
            writer.WriteNumberValue(Status);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same logic as the JToken overload, reading from a JsonElement, with the same defaults
        /// and the same exception when id is absent.
        /// </summary>
        internal static TeacherChatAssistantResponse DeserializeTeacherChatAssistantResponse(JsonElement element)
        {
            string id = default;
            int status = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetString();
                }
                else if (property.NameEquals("status"))
                {
                    status = property.Value.GetInt32();
                }
            }
            return new TeacherChatAssistantResponse(id, status);
        }

        internal class TeacherChatAssistantResponseNewtonsoftConverter : JsonConverter<TeacherChatAssistantResponse>
        {
            public override void WriteJson(JsonWriter writer, TeacherChatAssistantResponse? model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a JSON null token.
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override TeacherChatAssistantResponse ReadJson(JsonReader reader, Type typeToConvert, TeacherChatAssistantResponse? existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null comes back as a null model; anything else is loaded as a JObject,
                // which consumes the whole object from the reader, and then parsed.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                return DeserializeTeacherChatAssistantResponse(JObject.Load(reader));
            }
        }

        internal class TeacherChatAssistantResponseConverter : System.Text.Json.Serialization.JsonConverter<TeacherChatAssistantResponse>
        {
            public override void Write(Utf8JsonWriter writer, TeacherChatAssistantResponse model, JsonSerializerOptions options)
            {
                // Delegates to WriteObjectValue rather than writing the fields here.
                writer.WriteObjectValue(model);
            }

            public override TeacherChatAssistantResponse Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads one complete JSON value and advances the reader past it. The
                // document is disposed when Read returns, after the strings have been copied out
                // into the model.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeTeacherChatAssistantResponse(document.RootElement);
            }
        }
    }
}
