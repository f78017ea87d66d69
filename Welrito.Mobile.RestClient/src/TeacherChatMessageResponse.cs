/*
 * Represents a chat message reply with an id, a role, an optional run id and a list of content
 * strings. It can be serialised through both Newtonsoft.Json and System.Text.Json via nested
 * converters bound by the class attributes. Unlike the other fields, runId may be absent or JSON
 * null. The writers emit it only when Optional.IsDefined accepts the value, and the readers hold
 * it in an Optional<string> until the model is built. The public constructor takes no run id, so
 * callers set RunId afterwards. Deserialization goes through the internal four-argument
 * constructor.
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
    [JsonConverter(typeof(TeacherChatMessageResponseNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(TeacherChatMessageResponseConverter))]
    public class TeacherChatMessageResponse : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="TeacherChatMessageResponse"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="id"/>, <paramref name="role"/> or <paramref name="contents"/> is null. </exception>
        public TeacherChatMessageResponse(string id, string role, IEnumerable<string> contents)
        {
            // Only id, role and contents are required here; RunId starts unset and can be assigned
            // later through its setter.
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            if (role == null)
            {
                throw new ArgumentNullException(nameof(role));
            }
            if (contents == null)
            {
                throw new ArgumentNullException(nameof(contents));
            }

            Id = id;
            Role = role;
            // Copied with ToList, so the caller's sequence can change later without affecting this
            // response.
            Contents = contents.ToList();
        }

        /// <summary> Initializes a new instance of <see cref="TeacherChatMessageResponse"/> for deserialization. </summary>
        internal TeacherChatMessageResponse(string id, string role, string runId, IList<string> contents)
        {
            // No checks and no copy: the deserializers pass in the list they built, and fields
            // missing from the JSON stay null.
            Id = id;
            Role = role;
            RunId = runId;
            Contents = contents;
        }

        public string Id { get; set; }
        public string Role { get; set; }
        public string RunId { get; set; }
        /// <summary>
        /// Get-only: callers may change the list's items but cannot replace the list.
        /// </summary>
        public IList<string> Contents { get; }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("role");
            writer.WriteStringValue(Role);
            // runId is written only when Optional.IsDefined accepts the current value. Inside that
            // branch, a non-null value is written as a string and a null one as an explicit JSON
            // null.
            if (Optional.IsDefined(RunId))
            {
                if (RunId != null)
                {
                    writer.WritePropertyName("runId");
                    writer.WriteStringValue(RunId);
                }
                else
                {
                    writer.WriteNull("runId");
                }
            }
            // contents is written unconditionally, even when empty, as a JSON array of strings.
            writer.WritePropertyName("contents");
            writer.WriteStartArray();
            foreach (var item in Contents)
            {
                writer.WriteStringValue(item);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        internal static TeacherChatMessageResponse DeserializeTeacherChatMessageResponse(JToken element)
        {
            string id = default;
            string role = default;
            Optional<string> runId = default;
            IList<string> contents = default;
            // Unknown names are skipped, and a repeated name overwrites the earlier value. If id,
            // role or contents is absent, its local stays null.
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
                    // A JSON null is stored as null directly instead of being passed to GetString.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        runId = null;
                    }
                    else
                    {
                        runId = property.Item2.GetString();
                    }
                }
                else if (property.NameEquals("contents"))
                {
                    // Each contents property starts a new list, so a later array replaces an
                    // earlier one.
                    List<string> array = new List<string>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        array.Add(item.GetString());
                    }
                    contents = array;
                }
            }
            // runId.Value unwraps the Optional. Because contents is typed IList<string>, the call
            // binds to the internal constructor, so the public constructor's null checks are not
            // applied.
            return new TeacherChatMessageResponse(id, role, runId.Value, contents);
        }

        /// <summary>
        /// System.Text.Json counterpart of Write above, reachable only through the interface, with
        /// the same handling of runId.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("role");
            writer.WriteStringValue(Role);
            if (Optional.IsDefined(RunId))
            {
                if (RunId != null)
                {
                    writer.WritePropertyName("runId");
                    writer.WriteStringValue(RunId);
                }
                else
                {
                    writer.WriteNull("runId");
                }
            }
            writer.WritePropertyName("contents");
            writer.WriteStartArray();
            foreach (var item in Contents)
            {
                writer.WriteStringValue(item);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same steps as the JToken overload, testing JsonValueKind.Null where that one tests
        /// JTokenType.Null.
        /// </summary>
        internal static TeacherChatMessageResponse DeserializeTeacherChatMessageResponse(JsonElement element)
        {
            string id = default;
            string role = default;
            Optional<string> runId = default;
            IList<string> contents = default;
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
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        runId = null;
                    }
                    else
                    {
                        runId = property.Value.GetString();
                    }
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
            }
            return new TeacherChatMessageResponse(id, role, runId.Value, contents);
        }

        internal class TeacherChatMessageResponseNewtonsoftConverter : JsonConverter<TeacherChatMessageResponse>
        {
            public override void WriteJson(JsonWriter writer, TeacherChatMessageResponse? model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a JSON null token.
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override TeacherChatMessageResponse ReadJson(JsonReader reader, Type typeToConvert, TeacherChatMessageResponse? existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null yields a null response; otherwise JObject.Load reads the whole
                // object from the reader before it is parsed.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                return DeserializeTeacherChatMessageResponse(JObject.Load(reader));
            }
        }

        internal class TeacherChatMessageResponseConverter : System.Text.Json.Serialization.JsonConverter<TeacherChatMessageResponse>
        {
            public override void Write(Utf8JsonWriter writer, TeacherChatMessageResponse model, JsonSerializerOptions options)
            {
                // Delegates to WriteObjectValue rather than writing the fields here.
                writer.WriteObjectValue(model);
            }

            public override TeacherChatMessageResponse Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads one complete value and moves the reader past it. The strings
                // are copied out before the document is disposed at the end of Read.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeTeacherChatMessageResponse(document.RootElement);
            }
        }
    }
}
