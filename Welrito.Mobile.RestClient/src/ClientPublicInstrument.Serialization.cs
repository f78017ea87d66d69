/*
 * Reads and writes ClientPublicInstrument as JSON under both Newtonsoft.Json and System.Text.Json.
 * The Newtonsoft converter is bound by the attribute on the partial class here. It sends writes to
 * the public Write(JsonWriter) and reads by loading a JObject into the JToken deserializer. The
 * System.Text.Json converter parses one value into a JsonDocument and passes its root to the
 * JsonElement deserializer. Each writer and each reader has a twin for the other library that uses
 * the same seven property names, so a change to one belongs in both.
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
    /// Bound to the model by the JsonConverter attribute below, which resolves to the Newtonsoft
    /// attribute because this file imports Newtonsoft.Json and not System.Text.Json.Serialization.
    /// </summary>
    internal class ClientPublicInstrumentNewtonsoftConverter : JsonConverter<ClientPublicInstrument>
    {
        /// <summary>
        /// A null model becomes a JSON null token; any other model is written as a full object by
        /// its public Write.
        /// </summary>
        public override void WriteJson(JsonWriter writer, ClientPublicInstrument model, JsonSerializer options)
        {
            if (model == null)
                writer.WriteNull();
            else
                model.Write(writer);
        }

        public override ClientPublicInstrument ReadJson(JsonReader reader, Type typeToConvert, ClientPublicInstrument existingValue, bool hasExistingValue, JsonSerializer options)
        {
            // A null token yields a null model. JObject.Load takes the whole object from the
            // reader, so any other non-object value throws.
            if (reader.TokenType == JsonToken.Null)
                return null;
            // The cast makes the JToken overload of the deserializer the one called.
            return ClientPublicInstrument.DeserializeClientPublicInstrument((JToken)JObject.Load(reader));
        }
    }

    internal class ClientPublicInstrumentConverter : System.Text.Json.Serialization.JsonConverter<ClientPublicInstrument>
    {
        public override void Write(System.Text.Json.Utf8JsonWriter writer, ClientPublicInstrument model, System.Text.Json.JsonSerializerOptions options)
        {
            writer.WriteObjectValue(model);
        }

        public override ClientPublicInstrument Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // ParseValue reads exactly one complete value and leaves the reader past it, as a
            // converter must. Disposing the document at the end of the using block does not harm
            // the result, because the deserializer copies everything out with GetGuid, GetString
            // and GetInt32 and keeps no JsonElement.
            using (var document = System.Text.Json.JsonDocument.ParseValue(ref reader))
            {
                return ClientPublicInstrument.DeserializeClientPublicInstrument(document.RootElement);
            }
        }
    }

    [JsonConverter(typeof(ClientPublicInstrumentNewtonsoftConverter))]
    public partial class ClientPublicInstrument : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Emits all seven properties every time in a fixed order, skipping none for null or
        /// default values; the group is nested through WriteObjectValue.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("name");
            writer.WriteStringValue(Name);
            writer.WritePropertyName("pictureIdentifier");
            writer.WriteStringValue(PictureIdentifier);
            writer.WritePropertyName("instrumentGroup");
            writer.WriteObjectValue(InstrumentGroup);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("transposition");
            writer.WriteNumberValue(Transposition);
            writer.WriteEndObject();
        }

        internal static ClientPublicInstrument DeserializeClientPublicInstrument(JToken element)
        {
            // Every field starts at its default, so a missing property leaves Guid.Empty, 0 or
            // null. A missing id, ordinal or transposition passes quietly, but a missing name,
            // pictureIdentifier, instrumentGroup or localizedName stays null and makes the
            // constructor throw ArgumentNullException.
            Guid id = default;
            string name = default;
            string pictureIdentifier = default;
            ClientPublicInstrumentGroup instrumentGroup = default;
            string localizedName = default;
            int ordinal = default;
            int transposition = default;
            // Properties that match none of the names below are skipped without error.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    name = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("pictureIdentifier"))
                {
                    pictureIdentifier = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("instrumentGroup"))
                {
                    // The nested group runs through its own deserializer, which applies the
                    // group's own required-field checks.
                    instrumentGroup = ClientPublicInstrumentGroup.DeserializeClientPublicInstrumentGroup(property.Item2);
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    ordinal = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("transposition"))
                {
                    transposition = property.Item2.GetInt32();
                    continue;
                }
            }
            return new ClientPublicInstrument(id, name, pictureIdentifier, instrumentGroup, localizedName, ordinal, transposition);
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through an
        /// IUtf8JsonSerializable reference; it must keep the same names and order as the Newtonsoft
        /// Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("name");
            writer.WriteStringValue(Name);
            writer.WritePropertyName("pictureIdentifier");
            writer.WriteStringValue(PictureIdentifier);
            writer.WritePropertyName("instrumentGroup");
            writer.WriteObjectValue(InstrumentGroup);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("transposition");
            writer.WriteNumberValue(Transposition);
            writer.WriteEndObject();
        }

        internal static ClientPublicInstrument DeserializeClientPublicInstrument(System.Text.Json.JsonElement element)
        {
            Guid id = default;
            string name = default;
            string pictureIdentifier = default;
            ClientPublicInstrumentGroup instrumentGroup = default;
            string localizedName = default;
            int ordinal = default;
            int transposition = default;
            // EnumerateObject throws InvalidOperationException if the element is not an object,
            // and it also yields repeated names, so {"ordinal":3,"ordinal":5} ends with ordinal 5
            // because the later assignment wins.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    // GetGuid throws FormatException when the string is not a valid Guid.
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    name = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("pictureIdentifier"))
                {
                    pictureIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("instrumentGroup"))
                {
                    // A JSON null here arrives as a Null element, and the group deserializer's
                    // EnumerateObject throws on it, so a null group fails the read instead of
                    // yielding null.
                    instrumentGroup = ClientPublicInstrumentGroup.DeserializeClientPublicInstrumentGroup(property.Value);
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    // GetInt32 throws FormatException for a value with a fraction or outside
                    // Int32, such as 2.5 or 3000000000.
                    ordinal = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("transposition"))
                {
                    transposition = property.Value.GetInt32();
                    continue;
                }
            }
            return new ClientPublicInstrument(id, name, pictureIdentifier, instrumentGroup, localizedName, ordinal, transposition);
        }
    }
}
