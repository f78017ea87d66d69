/*
 * Represents a chat message with an id, a role, a run id, a list of content strings and a creation
 * timestamp, which can be serialised through both Newtonsoft.Json and System.Text.Json. The class
 * attributes bind each library to a nested converter. That converter passes writing to the
 * matching Write method and reading to the matching DeserializeTeacherChatMessage overload.
 * Callers use the public constructor, which rejects nulls and copies the contents. Both
 * deserializers go through the internal constructor, which takes values as they were parsed. The
 * timestamp is written and read with the round-trip format "O" so its offset survives.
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
    [JsonConverter(typeof(TeacherChatMessageNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(TeacherChatMessageConverter))]
    public class TeacherChatMessage : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="TeacherChatMessage"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="id"/>, <paramref name="role"/>, <paramref name="runId"/> or <paramref name="contents"/> is null. </exception>
        public TeacherChatMessage(string id, string role, string runId, IEnumerable<string> contents, DateTimeOffset createdAt)
        {
            // Every reference argument is checked before any property is set; createdAt is a
            // struct and needs no check.
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            if (role == null)
            {
                throw new ArgumentNullException(nameof(role));
            }
            if (runId == null)
            {
                throw new ArgumentNullException(nameof(runId));
            }
            if (contents == null)
            {
                throw new ArgumentNullException(nameof(contents));
            }

            Id = id;
            Role = role;
            RunId = runId;
            // ToList makes a new list, so later changes to the caller's sequence do not reach this
            // message, and a lazy query is evaluated once here.
            Contents = contents.ToList();
            CreatedAt = createdAt;
        }

        /// <summary> Initializes a new instance of <see cref="TeacherChatMessage"/> for deserialization. </summary>
        internal TeacherChatMessage(string id, string role, string runId, IList<string> contents, DateTimeOffset createdAt)
        {
            // Takes values as given, with no null checks and no copy. The list a deserializer
            // built becomes the Contents list itself, and fields missing from the JSON stay null.
            Id = id;
            Role = role;
            RunId = runId;
            Contents = contents;
            CreatedAt = createdAt;
        }

        public string Id { get; set; }
        public string Role { get; set; }
        public string RunId { get; set; }
        /// <summary>
        /// Get-only: the list can be edited in place but not swapped for another.
        /// </summary>
        public IList<string> Contents { get; }
        public DateTimeOffset CreatedAt { get; set; }

        /// <summary>
        /// Writes all five properties in a fixed order; each content string becomes one element of
        /// a JSON array, and an empty list gives an empty array.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("role");
            writer.WriteStringValue(Role);
            writer.WritePropertyName("runId");
            writer.WriteStringValue(RunId);
            writer.WritePropertyName("contents");
            writer.WriteStartArray();
            foreach (var item in Contents)
            {
                writer.WriteStringValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("createdAt");
            // The "O" round-trip format keeps the offset and full precision, matching the "O"
            // format the deserializers read with.
            writer.WriteStringValue(CreatedAt, "O");
            writer.WriteEndObject();
        }

        internal static TeacherChatMessage DeserializeTeacherChatMessage(JToken element)
        {
            string id = default;
            string role = default;
            string runId = default;
            IList<string> contents = default;
            DateTimeOffset createdAt = default;
            // Unknown names are ignored, and a repeated name overwrites the earlier value. A
            // property that never appears leaves its local at null or, for createdAt, at the
            // default DateTimeOffset.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetString();
                }
                else if (property.NameEquals("role"))
                {
                    role = property.Item2.GetString();
                }
                else if (property.NameEquals("runId"))
                {
                    runId = property.Item2.GetString();
                }
                else if (property.NameEquals("contents"))
                {
                    // A fresh list is built for each contents property, so a second contents array
                    // replaces the first rather than adding to it.
                    List<string> array = new List<string>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        array.Add(item.GetString());
                    }
                    contents = array;
                }
                else if (property.NameEquals("createdAt"))
                {
                    createdAt = property.Item2.GetDateTimeOffset("O");
                }
            }
            // Because contents is typed IList<string>, this call binds to the internal
            // constructor, so absent fields raise no ArgumentNullException here.
            return new TeacherChatMessage(id, role, runId, contents, createdAt);
        }

        /// <summary>
        /// System.Text.Json counterpart of Write above, reachable only through the interface,
        /// emitting the same names in the same order.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("role");
            writer.WriteStringValue(Role);
            writer.WritePropertyName("runId");
            writer.WriteStringValue(RunId);
            writer.WritePropertyName("contents");
            writer.WriteStartArray();
            foreach (var item in Contents)
            {
                writer.WriteStringValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("createdAt");
            writer.WriteStringValue(CreatedAt, "O");
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same logic as the JToken overload, reading from a JsonElement; the result likewise goes
        /// through the internal constructor.
        /// </summary>
        internal static TeacherChatMessage DeserializeTeacherChatMessage(JsonElement element)
        {
            string id = default;
            string role = default;
            string runId = default;
            IList<string> contents = default;
            DateTimeOffset createdAt = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetString();
                }
                else if (property.NameEquals("role"))
                {
                    role = property.Value.GetString();
                }
                else if (property.NameEquals("runId"))
                {
                    runId = property.Value.GetString();
                }
                else if (property.NameEquals("contents"))
                {
                    List<string> array = new List<string>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(item.GetString());
                    }
                    contents = array;
                }
                else if (property.NameEquals("createdAt"))
                {
                    createdAt = property.Value.GetDateTimeOffset("O");
                }
            }
            return new TeacherChatMessage(id, role, runId, contents, createdAt);
        }

        internal class TeacherChatMessageNewtonsoftConverter : JsonConverter<TeacherChatMessage>
        {
            public override void WriteJson(JsonWriter writer, TeacherChatMessage? model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a JSON null token.
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override TeacherChatMessage ReadJson(JsonReader reader, Type typeToConvert, TeacherChatMessage? existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null yields a null message; otherwise the whole object is loaded from the
                // reader before it is parsed.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                return DeserializeTeacherChatMessage(JObject.Load(reader));
            }
        }

        internal class TeacherChatMessageConverter : System.Text.Json.Serialization.JsonConverter<TeacherChatMessage>
        {
            public override void Write(Utf8JsonWriter writer, TeacherChatMessage model, JsonSerializerOptions options)
            {
                // Delegates to WriteObjectValue rather than writing the fields here.
                writer.WriteObjectValue(model);
            }

            public override TeacherChatMessage Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The document is disposed when Read returns. The parsed strings are copied out
                // before that, so the returned message does not depend on the document.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeTeacherChatMessage(document.RootElement);
            }
        }
    }
}
