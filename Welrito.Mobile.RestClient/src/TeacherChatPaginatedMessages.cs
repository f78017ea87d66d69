/*
 * Carries one page of teacher chat messages with a flag for further pages and the last message id,
 * and converts it to and from JSON with Newtonsoft.Json or System.Text.Json. The converter named
 * in each attribute is the entry point: writing emits "messages", "hasMore" and "lastId", and
 * reading walks the object's properties, handing each message to TeacherChatMessage's matching
 * deserializer. Unknown properties are skipped and missing ones keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// One page of teacher chat messages, oldest first, whether more follow, and the id of its last message.
    /// </summary>
    [JsonConverter(typeof(TeacherChatPaginatedMessagesNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(TeacherChatPaginatedMessagesConverter))]
    public class TeacherChatPaginatedMessages : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="TeacherChatPaginatedMessages"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="messages"/> is null. </exception>
        public TeacherChatPaginatedMessages(IEnumerable<TeacherChatMessage> messages, bool hasMore)
        {
            // Only the message sequence is required; an empty one is a valid, empty page.
            if (messages == null)
            {
                throw new ArgumentNullException(nameof(messages));
            }

            // ToList copies the sequence into a new list, so a lazy query runs once here and later
            // changes to the caller's collection do not reach Messages.
            Messages = messages.ToList();
            HasMore = hasMore;
        }

        public IList<TeacherChatMessage> Messages { get; }
        public bool HasMore { get; set; }
        /// <summary>
        /// LastId is not a constructor argument; the deserializers set it in an object initializer
        /// and leave it null when "lastId" is absent.
        /// </summary>
        public string LastId { get; set; }

        /// <summary>
        /// The readers match properties by name, not position, so this writing order is not needed
        /// to read a page back.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("messages");
            writer.WriteStartArray();
            foreach (var item in Messages)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("hasMore");
            writer.WriteBooleanValue(HasMore);
            writer.WritePropertyName("lastId");
            writer.WriteStringValue(LastId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Missing fields keep defaults: no "messages" gives an empty list, no "hasMore" gives
        /// false, no "lastId" gives null. For {"hasMore":true} the result is an empty page with
        /// HasMore true and LastId null.
        /// </summary>
        internal static TeacherChatPaginatedMessages DeserializeTeacherChatPaginatedMessages(JToken element)
        {
            List<TeacherChatMessage> messages = new List<TeacherChatMessage>();
            bool hasMore = default;
            string lastId = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("messages"))
                {
                    // A repeated "messages" property appends to the same list, while a repeated
                    // "hasMore" or "lastId" keeps its last value; two arrays of 2 and 3 messages
                    // give a page of 5.
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        messages.Add(TeacherChatMessage.DeserializeTeacherChatMessage(item));
                    }
                    continue;
                }
                if (property.NameEquals("hasMore"))
                {
                    hasMore = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("lastId"))
                {
                    lastId = property.Item2.GetString();
                    continue;
                }
            }
            return new TeacherChatPaginatedMessages(messages, hasMore) { LastId = lastId };
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("messages");
            writer.WriteStartArray();
            foreach (var item in Messages)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("hasMore");
            writer.WriteBooleanValue(HasMore);
            writer.WritePropertyName("lastId");
            writer.WriteStringValue(LastId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Mirrors the JToken overload over System.Text.Json; GetBoolean throws unless "hasMore" is
        /// true or false, and GetString throws unless "lastId" is a string or null.
        /// </summary>
        internal static TeacherChatPaginatedMessages DeserializeTeacherChatPaginatedMessages(JsonElement element)
        {
            List<TeacherChatMessage> messages = new List<TeacherChatMessage>();
            bool hasMore = default;
            string lastId = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("messages"))
                {
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        messages.Add(TeacherChatMessage.DeserializeTeacherChatMessage(item));
                    }
                    continue;
                }
                if (property.NameEquals("hasMore"))
                {
                    hasMore = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("lastId"))
                {
                    lastId = property.Value.GetString();
                    continue;
                }
            }
            return new TeacherChatPaginatedMessages(messages, hasMore) { LastId = lastId };
        }

        internal class TeacherChatPaginatedMessagesNewtonsoftConverter : JsonConverter<TeacherChatPaginatedMessages>
        {
            public override void WriteJson(JsonWriter writer, TeacherChatPaginatedMessages model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override TeacherChatPaginatedMessages ReadJson(JsonReader reader, Type typeToConvert, TeacherChatPaginatedMessages existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // The null check comes first because JObject.Load needs the reader at the start of
                // an object and throws on any other token.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                return DeserializeTeacherChatPaginatedMessages(JObject.Load(reader));
            }
        }

        /// <summary>
        /// By default System.Text.Json handles null itself for this reference type, so Read needs
        /// no null check and Write always gets a real model.
        /// </summary>
        internal class TeacherChatPaginatedMessagesConverter : System.Text.Json.Serialization.JsonConverter<TeacherChatPaginatedMessages>
        {
            public override void Write(Utf8JsonWriter writer, TeacherChatPaginatedMessages model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override TeacherChatPaginatedMessages Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and moves the reader past it; the
                // document is disposed once the model has been built from its root.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeTeacherChatPaginatedMessages(document.RootElement);
            }
        }
    }
}
