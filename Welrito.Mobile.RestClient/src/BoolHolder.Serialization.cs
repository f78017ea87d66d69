/*
 * Serializes BoolHolder as a single-property object such as {"value":true}, through both
 * System.Text.Json and Newtonsoft. Both Write methods write the value unconditionally, because it
 * is a non-nullable bool. Both converters load the whole object and pass it to the matching
 * DeserializeBoolHolder overload.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(BoolHolderNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(BoolHolderConverter))]
    public partial class BoolHolder: INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// No Optional check wraps this property, so false is still written out, as
        /// {"value":false}.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("value");
            writer.WriteBooleanValue(Value);
            writer.WriteEndObject();
        }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("value");
            writer.WriteBooleanValue(Value);
            writer.WriteEndObject();
        }

        internal class BoolHolderNewtonsoftConverter : JsonConverter<BoolHolder>
        {
            /// <summary>
            /// A null model becomes a bare JSON null token.
            /// </summary>
            public override void WriteJson(JsonWriter writer, BoolHolder model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                ((INewtonsoftJsonSerializable)model).Write(writer);
            }
            /// <summary>
            /// A JSON null gives a null BoolHolder, not one holding false.
            /// </summary>
            public override BoolHolder ReadJson(JsonReader reader, Type typeToConvert, BoolHolder existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                var json = JObject.Load(reader);
                return DeserializeBoolHolder(json);
            }
        }
        internal class BoolHolderConverter : System.Text.Json.Serialization.JsonConverter<BoolHolder>
        {
            public override void Write(Utf8JsonWriter writer, BoolHolder model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            /// <summary>
            /// The whole value is parsed from the reader before it is mapped, which leaves the
            /// reader past the object as the converter contract requires.
            /// </summary>
            public override BoolHolder Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeBoolHolder(document.RootElement);
            }
        }
    }
}
