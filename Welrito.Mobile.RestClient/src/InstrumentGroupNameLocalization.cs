/*
 * Holds one localized name for an instrument group: its own id, the owning group's id, a language
 * key string, the name text and a byte-array timestamp. It converts to and from JSON with
 * Newtonsoft.Json or System.Text.Json. Nested converters selected by the attributes delegate to
 * the public Write or the explicit Utf8JsonWriter Write, and to the JToken or JsonElement
 * deserializer. InstrumentGroup calls these deserializers for each entry of its localizations
 * array. Unlike InstrumentGroup, this type has only the validating constructor, so deserialized
 * input that lacks iso639Key, localizedName or timestamp throws.
 */
using System;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [global::Newtonsoft.Json.JsonConverter(typeof(InstrumentGroupNameLocalization.InstrumentGroupNameLocalizationNewtonsoftConverter))]
    [global::System.Text.Json.Serialization.JsonConverter(typeof(InstrumentGroupNameLocalization.InstrumentGroupNameLocalizationConverter))]
    public class InstrumentGroupNameLocalization : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of InstrumentGroupNameLocalization. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="iso639Key"/>, <paramref name="localizedName"/> or <paramref name="timestamp"/> is null. </exception>
        public InstrumentGroupNameLocalization(Guid id, Guid instrumentGroupId, string iso639Key, string localizedName, byte[] timestamp)
        {
            // Only the three reference parameters are checked, in this order; the two Guid ids
            // accept any value, including Guid.Empty.
            if (iso639Key == null)
            {
                throw new ArgumentNullException(nameof(iso639Key));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (timestamp == null)
            {
                throw new ArgumentNullException(nameof(timestamp));
            }

            Id = id;
            InstrumentGroupId = instrumentGroupId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
        }

        public Guid Id { get; set; }
        /// <summary>
        /// Taken verbatim from the instrumentGroupId property when read; the model does not tie it
        /// to the Id of the InstrumentGroup whose list holds this entry.
        /// </summary>
        public Guid InstrumentGroupId { get; set; }
        public string Iso639Key { get; set; }
        public string LocalizedName { get; set; }
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// JSON null reads as a null instance. Any other token is loaded as a JObject, so
        /// non-object tokens fail there. existingValue is ignored.
        /// </summary>
        internal class InstrumentGroupNameLocalizationNewtonsoftConverter : global::Newtonsoft.Json.JsonConverter<InstrumentGroupNameLocalization>
        {
            public override void WriteJson(global::Newtonsoft.Json.JsonWriter writer, InstrumentGroupNameLocalization model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer );
            }

            public override InstrumentGroupNameLocalization ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, InstrumentGroupNameLocalization existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
                => reader.TokenType == global::Newtonsoft.Json.JsonToken.Null ? null : DeserializeInstrumentGroupNameLocalization(JObject.Load(reader));
        }

        /// <summary>
        /// Writes id, instrumentGroupId, iso639Key, localizedName and timestamp in that order; the
        /// names must match the ones both deserializers look for and the ones the Utf8JsonWriter
        /// Write emits.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("instrumentGroupId");
            writer.WriteStringValue(InstrumentGroupId);
            writer.WritePropertyName("iso639Key");
            writer.WriteStringValue(Iso639Key);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("timestamp");
            // The "D" argument must match the one given to GetBytesFromBase64 in both
            // deserializers, or the timestamp does not round-trip.
            writer.WriteBase64StringValue(Timestamp, "D");
            writer.WriteEndObject();
        }

        /// <summary>
        /// Missing properties keep their defaults, and the constructor call then throws
        /// ArgumentNullException naming the first null it checks, in the order iso639Key,
        /// localizedName, timestamp. For example, an object with only id and localizedName fails on
        /// iso639Key, while a missing id just becomes Guid.Empty. Unknown properties are ignored
        /// and a repeated name keeps its last value.
        /// </summary>
        internal static InstrumentGroupNameLocalization DeserializeInstrumentGroupNameLocalization(global::Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            Guid instrumentGroupId = default;
            string iso639Key = default;
            string localizedName = default;
            byte[] timestamp = default;
            foreach (var property in element.EnumerateObject())
            {
                var value = property.Item2;
                if (property.NameEquals("id"))
                {
                    id = value.GetGuid();
                    continue;
                }
                if (property.NameEquals("instrumentGroupId"))
                {
                    instrumentGroupId = value.GetGuid();
                    continue;
                }
                if (property.NameEquals("iso639Key"))
                {
                    iso639Key = value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = value.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    timestamp = value.GetBytesFromBase64("D");
                    continue;
                }
            }
            return new InstrumentGroupNameLocalization(id, instrumentGroupId, iso639Key, localizedName, timestamp);
        }

        /// <summary>
        /// An explicit implementation reachable only through IUtf8JsonSerializable; keep it
        /// identical to the Newtonsoft Write so both libraries emit the same JSON.
        /// </summary>
        void global::Azure.Core.IUtf8JsonSerializable.Write(global::System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("instrumentGroupId");
            writer.WriteStringValue(InstrumentGroupId);
            writer.WritePropertyName("iso639Key");
            writer.WriteStringValue(Iso639Key);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("timestamp");
            writer.WriteBase64StringValue(Timestamp, "D");
            writer.WriteEndObject();
        }

        /// <summary>
        /// Follows the same rules as the JToken overload. JsonElement.GetString returns null for a
        /// JSON null, so "iso639Key": null fails in the constructor exactly like an absent key.
        /// GetGuid throws FormatException for text that is not a GUID.
        /// </summary>
        internal static InstrumentGroupNameLocalization DeserializeInstrumentGroupNameLocalization(global::System.Text.Json.JsonElement element)
        {
            Guid id = default;
            Guid instrumentGroupId = default;
            string iso639Key = default;
            string localizedName = default;
            byte[] timestamp = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("instrumentGroupId"))
                {
                    instrumentGroupId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("iso639Key"))
                {
                    iso639Key = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    timestamp = property.Value.GetBytesFromBase64("D");
                    continue;
                }
            }
            return new InstrumentGroupNameLocalization(id, instrumentGroupId, iso639Key, localizedName, timestamp);
        }

        /// <summary>
        /// Read parses one value into a disposable JsonDocument and deserializes its root before
        /// the document is released; by default, System.Text.Json handles JSON null for this
        /// reference type without calling Read.
        /// </summary>
        internal class InstrumentGroupNameLocalizationConverter : global::System.Text.Json.Serialization.JsonConverter<InstrumentGroupNameLocalization>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, InstrumentGroupNameLocalization model, global::System.Text.Json.JsonSerializerOptions options)
                => writer.WriteObjectValue(model);

            public override InstrumentGroupNameLocalization Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeInstrumentGroupNameLocalization(document.RootElement);
            }
        }
    }
}
