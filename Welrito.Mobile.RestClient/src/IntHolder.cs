/*
 * Wraps a single 32-bit integer as a JSON object with one property, value, so {"value": 42}
 * round-trips to an IntHolder whose Value is 42 through either Newtonsoft.Json or
 * System.Text.Json. The attributes select nested converters that delegate to the public Write or
 * the explicit Utf8JsonWriter Write, and to the JToken or JsonElement deserializer.
 */
using System;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [global::Newtonsoft.Json.JsonConverter(typeof(IntHolder.IntHolderNewtonsoftConverter))]
    [global::System.Text.Json.Serialization.JsonConverter(typeof(IntHolder.IntHolderConverter))]
    public class IntHolder : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of IntHolder. </summary>
        public IntHolder(int value)
        {
            Value = value;
        }

        public int Value { get; set; }

        /// <summary>
        /// A null model is written as JSON null. When reading, the input must be a JSON object or null.
        /// </summary>
        internal class IntHolderNewtonsoftConverter : global::Newtonsoft.Json.JsonConverter<IntHolder>
        {
            public override void WriteJson(global::Newtonsoft.Json.JsonWriter writer, IntHolder model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer );
            }

            public override IntHolder ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, IntHolder existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
                => reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : DeserializeIntHolder(JObject.Load(reader));
        }

        /// <summary>
        /// The property name written here must match the "value" key that both deserializers look
        /// for, or the number reads back as 0.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("value");
            writer.WriteNumberValue(Value);
            writer.WriteEndObject();
        }

        /// <summary>
        /// A missing value property leaves 0, so {} and {"value": 0} read the same. Other
        /// properties are ignored, and a repeated value keeps the last one.
        /// </summary>
        internal static IntHolder DeserializeIntHolder(global::Newtonsoft.Json.Linq.JToken element)
        {
            int value = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("value"))
                {
                    value = property.Item2.GetInt32();
                    continue;
                }
            }
            return new IntHolder(value);
        }

        /// <summary>
        /// An explicit implementation reachable only through IUtf8JsonSerializable; it emits the
        /// same object as the Newtonsoft Write.
        /// </summary>
        void global::Azure.Core.IUtf8JsonSerializable.Write(global::System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("value");
            writer.WriteNumberValue(Value);
            writer.WriteEndObject();
        }

        /// <summary>
        /// JsonElement.GetInt32 throws InvalidOperationException for a non-number such as the
        /// string "42" and FormatException for a number outside Int32 range such as 2147483648.
        /// </summary>
        internal static IntHolder DeserializeIntHolder(global::System.Text.Json.JsonElement element)
        {
            int value = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("value"))
                {
                    value = property.Value.GetInt32();
                    continue;
                }
            }
            return new IntHolder(value);
        }

        /// <summary>
        /// Read consumes one complete value through JsonDocument.ParseValue and disposes the
        /// document after deserializing its root; by default, System.Text.Json handles JSON null
        /// for this reference type without calling Read.
        /// </summary>
        internal class IntHolderConverter : global::System.Text.Json.Serialization.JsonConverter<IntHolder>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, IntHolder model, global::System.Text.Json.JsonSerializerOptions options)
                => writer.WriteObjectValue(model);

            public override IntHolder Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeIntHolder(document.RootElement);
            }
        }
    }
}
