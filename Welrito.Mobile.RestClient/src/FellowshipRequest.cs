/*
 * Serializes a request carrying an id and a name to and from JSON for both Newtonsoft.Json and
 * System.Text.Json, with attributes on the class selecting the nested converters. Both Write
 * methods emit {"id": ..., "name": ...} in that order. Both DeserializeFellowshipRequest overloads
 * gather those two keys before building the model through its constructor, which rejects null for
 * either.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using global::Azure.Core;
    using global::Newtonsoft.Json;
    using global::Welrito.Mobile.RestClient.Internal;
    using System;

    [JsonConverter(typeof(FellowshipRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FellowshipRequestConverter))]
    public class FellowshipRequest : INewtonsoftJsonSerializable, global::Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// Null is rejected, but an empty string passes. The checks bind only at construction,
        /// since both setters are public.
        /// </summary>
        public FellowshipRequest(string id, string name)
        {
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            Id = id;
            Name = name;
        }

        /// <summary> Gets or sets the id. </summary>
        public string Id { get; set; }
        /// <summary> Gets or sets the name. </summary>
        public string Name { get; set; }

        /// <summary>
        /// The key names here must match the strings in the deserializers below. Renaming one side
        /// alone would make reads throw, because a missing key leaves its local null for the
        /// constructor.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("name");
            writer.WriteStringValue(Name);
            writer.WriteEndObject();
        }

        /// <summary>
        /// For input {"id":"7"} the name local stays null, and the final constructor call throws
        /// ArgumentNullException for name. Extra keys are skipped, and a key that appears twice
        /// keeps its last value.
        /// </summary>
        internal static FellowshipRequest DeserializeFellowshipRequest(global::Newtonsoft.Json.Linq.JToken element)
        {
            string id = default;
            string name = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    name = property.Item2.GetString();
                    continue;
                }
            }
            return new FellowshipRequest(id, name);
        }

        /// <summary>
        /// Explicit interface implementation, so it is called only through IUtf8JsonSerializable;
        /// its output matches the Newtonsoft Write above.
        /// </summary>
        void global::Azure.Core.IUtf8JsonSerializable.Write(global::System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("name");
            writer.WriteStringValue(Name);
            writer.WriteEndObject();
        }

        /// <summary>
        /// A JSON null value for id or name gives null from GetString, which the constructor then
        /// rejects the same way as a missing key.
        /// </summary>
        internal static FellowshipRequest DeserializeFellowshipRequest(global::System.Text.Json.JsonElement element)
        {
            string id = default;
            string name = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    name = property.Value.GetString();
                    continue;
                }
            }
            return new FellowshipRequest(id, name);
        }
        /// <summary>
        /// JSON null is written for a null model, and ReadJson reads it back as null.
        /// </summary>
        internal class FellowshipRequestNewtonsoftConverter : JsonConverter<FellowshipRequest>
        {
            public override void WriteJson(JsonWriter writer, FellowshipRequest model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override FellowshipRequest ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, FellowshipRequest existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                return DeserializeFellowshipRequest(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        internal class FellowshipRequestConverter : global::System.Text.Json.Serialization.JsonConverter<FellowshipRequest>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, FellowshipRequest model, global::System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override FellowshipRequest Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // The document is disposed on return, after DeserializeFellowshipRequest has taken
                // the strings it needs out of RootElement; the element is not usable once its
                // document is disposed.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeFellowshipRequest(document.RootElement);
            }
        }
    }
}
