/*
 * Reads and writes ClientPublicInstrumentGroup as JSON for Newtonsoft.Json and System.Text.Json,
 * and serves as the nested reader behind an instrument's instrumentGroup property. A Newtonsoft
 * read loads one JObject and walks it in the JToken deserializer. A System.Text.Json read parses
 * one value into a JsonDocument and walks its root in the JsonElement deserializer. Writes go to
 * the public Write or to the explicit IUtf8JsonSerializable.Write, which emit the same six
 * properties in the same order.
 */
#nullable disable

using System;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Selected by the Newtonsoft JsonConverter attribute on the partial class below.
    /// </summary>
    internal class ClientPublicInstrumentGroupNewtonsoftConverter : JsonConverter<ClientPublicInstrumentGroup>
    {
        /// <summary>
        /// A null group writes a null token; otherwise the group writes its six properties itself.
        /// </summary>
        public override void WriteJson(JsonWriter writer, ClientPublicInstrumentGroup model, JsonSerializer options)
        {
            if (model == null)
                writer.WriteNull();
            else
                model.Write(writer);
        }

        public override ClientPublicInstrumentGroup ReadJson(JsonReader reader, Type typeToConvert, ClientPublicInstrumentGroup existingValue, bool hasExistingValue, JsonSerializer options)
        {
            // JObject.Load demands an object token, so a JSON null for a group is returned as null
            // before it is reached.
            if (reader.TokenType == JsonToken.Null)
                return null;
            // Reached only for a non-null token; the loaded JObject is passed as a JToken to the
            // matching overload.
            return ClientPublicInstrumentGroup.DeserializeClientPublicInstrumentGroup((JToken)JObject.Load(reader));
        }
    }

    internal class ClientPublicInstrumentGroupConverter : System.Text.Json.Serialization.JsonConverter<ClientPublicInstrumentGroup>
    {
        public override void Write(System.Text.Json.Utf8JsonWriter writer, ClientPublicInstrumentGroup model, System.Text.Json.JsonSerializerOptions options)
        {
            writer.WriteObjectValue(model);
        }

        public override ClientPublicInstrumentGroup Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // One complete value is consumed from the reader, and the document can be disposed
            // right after, because the deserializer copies the strings, the Guid and the int out
            // of it.
            using (var document = System.Text.Json.JsonDocument.ParseValue(ref reader))
            {
                return ClientPublicInstrumentGroup.DeserializeClientPublicInstrumentGroup(document.RootElement);
            }
        }
    }

    [JsonConverter(typeof(ClientPublicInstrumentGroupNewtonsoftConverter))]
    public partial class ClientPublicInstrumentGroup : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Writes all six properties unconditionally in a fixed order, which the Utf8 twin below
        /// repeats.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("pictureIdentifier");
            writer.WriteStringValue(PictureIdentifier);
            writer.WritePropertyName("imageIdentifier");
            writer.WriteStringValue(ImageIdentifier);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft twin of the JsonElement reader below, with the same names, the same defaults
        /// and the same outcome for missing fields.
        /// </summary>
        internal static ClientPublicInstrumentGroup DeserializeClientPublicInstrumentGroup(JToken element)
        {
            // Missing fields keep their defaults. Id and ordinal accept that quietly (an absent
            // ordinal gives 0), while any of the four strings left null makes the constructor
            // throw ArgumentNullException.
            Guid id = default;
            string internalName = default;
            string localizedName = default;
            string pictureIdentifier = default;
            string imageIdentifier = default;
            int ordinal = default;
            // Unmatched names fall through every check and are ignored.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("pictureIdentifier"))
                {
                    pictureIdentifier = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("imageIdentifier"))
                {
                    imageIdentifier = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    ordinal = property.Item2.GetInt32();
                    continue;
                }
            }
            return new ClientPublicInstrumentGroup(id, internalName, localizedName, pictureIdentifier, imageIdentifier, ordinal);
        }

        /// <summary>
        /// Reachable only through an IUtf8JsonSerializable reference; keep its names and order
        /// identical to the public Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("pictureIdentifier");
            writer.WriteStringValue(PictureIdentifier);
            writer.WritePropertyName("imageIdentifier");
            writer.WriteStringValue(ImageIdentifier);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Called by ClientPublicInstrumentGroupConverter.Read and by the instrument's JsonElement
        /// reader for its instrumentGroup property.
        /// </summary>
        internal static ClientPublicInstrumentGroup DeserializeClientPublicInstrumentGroup(System.Text.Json.JsonElement element)
        {
            Guid id = default;
            string internalName = default;
            string localizedName = default;
            string pictureIdentifier = default;
            string imageIdentifier = default;
            int ordinal = default;
            // Requires an object element, since EnumerateObject throws InvalidOperationException
            // otherwise; a name given twice keeps its last value.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    // GetString returns null for a JSON null, so "internalName": null fails later
                    // in the constructor; it throws InvalidOperationException for a non-string
                    // value.
                    internalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("pictureIdentifier"))
                {
                    pictureIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("imageIdentifier"))
                {
                    imageIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    // GetInt32 throws FormatException for 1.5 or 2147483648, neither of which fits
                    // Int32.
                    ordinal = property.Value.GetInt32();
                    continue;
                }
            }
            return new ClientPublicInstrumentGroup(id, internalName, localizedName, pictureIdentifier, imageIdentifier, ordinal);
        }
    }
}
