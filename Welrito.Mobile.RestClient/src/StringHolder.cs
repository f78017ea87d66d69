/*
 * Wraps one required string in a JSON object of the form {"value": ...}, for both Newtonsoft.Json
 * and System.Text.Json. Each library's nested converter forwards writing to the model's matching
 * Write method and reading to the matching DeserializeStringHolder overload. Both overloads build
 * the result through the null-checking public constructor, so reading never yields a StringHolder
 * with a null Value.
 */
#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(StringHolderNewtonsoftConverter))]
    [JsonConverter(typeof(StringHolderConverter))]
    public class StringHolder : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="StringHolder"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="value"/> is null. </exception>
        public StringHolder(string value)
        {
            // This check also guards deserialization, because both DeserializeStringHolder
            // overloads call this constructor.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            Value = value;
        }
        /// <summary>
        /// The setter does not repeat the null check, so a later assignment can still store null.
        /// </summary>
        public string Value { get; set; }
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("value");
            writer.WriteStringValue(Value);
            writer.WriteEndObject();
        }

        internal static StringHolder DeserializeStringHolder(JToken element)
        {
            string value = default;
            // Other keys are ignored, and a repeated "value" key keeps its last occurrence.
            foreach (var property in ((JToken)element).EnumerateObject())
            {
                if (property.NameEquals("value"))
                {
                    value = property.Item2.GetString();
                    continue;
                }
            }
            // Without a "value" key, the local stays null and the constructor throws
            // ArgumentNullException. For example, {} fails, while {"value":"a"} gives Value "a".
            return new StringHolder(value);
        }

        /// <summary>
        /// This explicit interface implementation must use the same key as the Newtonsoft Write and
        /// both deserializers.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("value");
            writer.WriteStringValue(Value);
            writer.WriteEndObject();
        }

        internal static StringHolder DeserializeStringHolder(JsonElement element)
        {
            string value = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("value"))
                {
                    // A JSON null makes GetString return null, which the constructor then rejects.
                    value = property.Value.GetString();
                    continue;
                }
            }
            return new StringHolder(value);
        }
        internal class StringHolderNewtonsoftConverter : Newtonsoft.Json.JsonConverter<StringHolder>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, StringHolder model, Newtonsoft.Json.JsonSerializer options)
            {
                if(model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override StringHolder ReadJson(Newtonsoft.Json.JsonReader reader, System.Type typeToConvert, StringHolder existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null maps to a null model, mirroring WriteJson, and existingValue is
                // ignored.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                return DeserializeStringHolder(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        /// <summary>
        /// Custom Serializer for serializing StringHolder using System.Text.Json.
        /// </summary>
        internal class StringHolderConverter : JsonConverter<StringHolder>
        {
            public override void Write(Utf8JsonWriter writer, StringHolder model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override StringHolder Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and advances past it. The document is
                // disposed after the string has been extracted.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeStringHolder(document.RootElement);
            }
        }
    }
}
