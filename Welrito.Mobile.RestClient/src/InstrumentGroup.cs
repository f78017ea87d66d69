/*
 * Holds the data of an instrument group (ids, names, a list of per-language name localizations,
 * picture and image identifiers, a byte-array timestamp and an ordinal) and converts it to and
 * from JSON with either Newtonsoft.Json or System.Text.Json. The two class attributes route each
 * library to a nested converter. The Newtonsoft converter calls the public Write and the JToken
 * deserializer. The System.Text.Json converter parses one value into a JsonDocument and calls the
 * JsonElement deserializer. Both writers emit the same eight property names in the same order, and
 * both readers accept them in any order, building each localization through
 * InstrumentGroupNameLocalization's own deserializers before calling the internal constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [global::Newtonsoft.Json.JsonConverter(typeof(InstrumentGroup.InstrumentGroupNewtonsoftConverter))]
    [global::System.Text.Json.Serialization.JsonConverter(typeof(InstrumentGroup.InstrumentGroupConverter))]
    public class InstrumentGroup : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of InstrumentGroup. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="defaultName"/>, <paramref name="localizations"/>, <paramref name="pictureIdentifier"/>, <paramref name="timestamp"/> or <paramref name="imageIdentifier"/> is null. </exception>
        public InstrumentGroup(Guid id, string internalName, string defaultName, IEnumerable<InstrumentGroupNameLocalization> localizations, string pictureIdentifier, byte[] timestamp, string imageIdentifier, int ordinal)
        {
            // The six reference parameters are checked in declaration order, so when several are
            // null the exception names the first one (internalName before defaultName, and so on);
            // id and ordinal are value types and need no check.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (defaultName == null)
            {
                throw new ArgumentNullException(nameof(defaultName));
            }
            if (localizations == null)
            {
                throw new ArgumentNullException(nameof(localizations));
            }
            if (pictureIdentifier == null)
            {
                throw new ArgumentNullException(nameof(pictureIdentifier));
            }
            if (timestamp == null)
            {
                throw new ArgumentNullException(nameof(timestamp));
            }
            if (imageIdentifier == null)
            {
                throw new ArgumentNullException(nameof(imageIdentifier));
            }

            Id = id;
            InternalName = internalName;
            DefaultName = defaultName;
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection do not reach Localizations, and an empty sequence gives an empty list.
            // Because Localizations has no setter, the two constructors are the only places it is
            // assigned.
            Localizations = localizations.ToList();
            PictureIdentifier = pictureIdentifier;
            Timestamp = timestamp;
            ImageIdentifier = imageIdentifier;
            Ordinal = ordinal;
        }

        /// <summary> Initializes a new instance of InstrumentGroup. </summary>
        internal InstrumentGroup(Guid id, string internalName, string defaultName, IList<InstrumentGroupNameLocalization> localizations, string pictureIdentifier, byte[] timestamp, string imageIdentifier, int ordinal)
        {
            // This overload performs no null checks and keeps the passed list itself rather than a
            // copy. The deserializers pass an IList, so overload resolution picks this constructor
            // over the public IEnumerable one; absent JSON properties therefore leave null
            // strings, a null list or a null timestamp on the model instead of throwing.
            Id = id;
            InternalName = internalName;
            DefaultName = defaultName;
            Localizations = localizations;
            PictureIdentifier = pictureIdentifier;
            Timestamp = timestamp;
            ImageIdentifier = imageIdentifier;
            Ordinal = ordinal;
        }

        public Guid Id { get; set; }
        public string InternalName { get; set; }
        public string DefaultName { get; set; }
        /// <summary>
        /// Get-only: entries can be added to or removed from the list, but the list object itself
        /// is fixed at construction and is whatever the chosen constructor stored.
        /// </summary>
        public IList<InstrumentGroupNameLocalization> Localizations { get; }
        public string PictureIdentifier { get; set; }
        /// <summary>
        /// Assigning an array stores its reference, so the caller and this model share the same
        /// bytes.
        /// </summary>
        public byte[] Timestamp { get; set; }
        public string ImageIdentifier { get; set; }
        public int Ordinal { get; set; }

        /// <summary>
        /// Used by Newtonsoft.Json through the class attribute. Writing delegates to the public
        /// Write. Reading returns null for a JSON null token and otherwise loads the current token
        /// as a JObject, so a non-object token such as an array or a string fails in JObject.Load
        /// before the deserializer runs. existingValue is ignored and a fresh instance is always
        /// built.
        /// </summary>
        internal class InstrumentGroupNewtonsoftConverter : global::Newtonsoft.Json.JsonConverter<InstrumentGroup>
        {
            public override void WriteJson(global::Newtonsoft.Json.JsonWriter writer, InstrumentGroup model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer );
            }

            public override InstrumentGroup ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, InstrumentGroup existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
                => reader.TokenType == global::Newtonsoft.Json.JsonToken.Null ? null : DeserializeInstrumentGroup(JObject.Load(reader));
        }

        /// <summary>
        /// Writes the properties in a fixed order: id, internalName, defaultName, localizations,
        /// pictureIdentifier, timestamp, imageIdentifier, ordinal. The names here must stay equal
        /// to those matched in both deserializers and in the explicit Utf8JsonWriter Write.
        /// Otherwise a renamed field is skipped on read and left at its default.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("defaultName");
            writer.WriteStringValue(DefaultName);
            writer.WritePropertyName("localizations");
            writer.WriteStartArray();
            // Each localization is written as a nested object; an empty list gives an empty JSON
            // array.
            foreach (var item in Localizations)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("pictureIdentifier");
            writer.WriteStringValue(PictureIdentifier);
            writer.WritePropertyName("timestamp");
            // The same "D" argument is passed to GetBytesFromBase64 when reading; the two must
            // stay identical for the timestamp to round-trip.
            writer.WriteBase64StringValue(Timestamp, "D");
            writer.WritePropertyName("imageIdentifier");
            writer.WriteStringValue(ImageIdentifier);
            writer.WritePropertyName("ordinal");
            // Ordinal goes out as a JSON number rather than a string, which is what GetInt32
            // expects on the way back in.
            writer.WriteNumberValue(Ordinal);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Starts every field at its default (Guid.Empty, null or 0) and fills it from matching
        /// properties. Property order does not matter, unknown names are skipped, and if a name
        /// repeats, the last occurrence wins. For example, an object holding only "ordinal": 3
        /// yields an instance whose Id is Guid.Empty, whose strings, list and timestamp are null,
        /// and whose Ordinal is 3.
        /// </summary>
        internal static InstrumentGroup DeserializeInstrumentGroup(global::Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            string internalName = default;
            string defaultName = default;
            IList<InstrumentGroupNameLocalization> localizations = default;
            string pictureIdentifier = default;
            byte[] timestamp = default;
            string imageIdentifier = default;
            int ordinal = default;
            foreach (var property in element.EnumerateObject())
            {
                var value = property.Item2;
                if (property.NameEquals("id"))
                {
                    id = value.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = value.GetString();
                    continue;
                }
                if (property.NameEquals("defaultName"))
                {
                    defaultName = value.GetString();
                    continue;
                }
                if (property.NameEquals("localizations"))
                {
                    // A new list is built for each occurrence, so a repeated localizations
                    // property replaces the earlier one rather than appending to it. Each element
                    // goes through InstrumentGroupNameLocalization's deserializer, whose
                    // constructor throws ArgumentNullException when an element lacks iso639Key,
                    // localizedName or timestamp, even though missing fields on the group itself
                    // do not throw.
                    var array = new List<InstrumentGroupNameLocalization>();
                    foreach (var item in value.EnumerateArray())
                    {
                        array.Add(InstrumentGroupNameLocalization.DeserializeInstrumentGroupNameLocalization(item));
                    }
                    localizations = array;
                    continue;
                }
                if (property.NameEquals("pictureIdentifier"))
                {
                    pictureIdentifier = value.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    timestamp = value.GetBytesFromBase64("D");
                    continue;
                }
                if (property.NameEquals("imageIdentifier"))
                {
                    imageIdentifier = value.GetString();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    ordinal = value.GetInt32();
                    continue;
                }
            }
            return new InstrumentGroup(id, internalName, defaultName, localizations, pictureIdentifier, timestamp, imageIdentifier, ordinal);
        }

        /// <summary>
        /// An explicit interface implementation, so it is reachable only through an
        /// IUtf8JsonSerializable reference. It mirrors the Newtonsoft Write property for property;
        /// a change to one must be made to the other so both libraries keep producing the same
        /// JSON.
        /// </summary>
        void global::Azure.Core.IUtf8JsonSerializable.Write(global::System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("defaultName");
            writer.WriteStringValue(DefaultName);
            writer.WritePropertyName("localizations");
            writer.WriteStartArray();
            foreach (var item in Localizations)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("pictureIdentifier");
            writer.WriteStringValue(PictureIdentifier);
            writer.WritePropertyName("timestamp");
            writer.WriteBase64StringValue(Timestamp, "D");
            writer.WritePropertyName("imageIdentifier");
            writer.WriteStringValue(ImageIdentifier);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The System.Text.Json counterpart of the JToken deserializer, with the same defaults,
        /// ordering and duplicate rules.
        /// </summary>
        internal static InstrumentGroup DeserializeInstrumentGroup(global::System.Text.Json.JsonElement element)
        {
            Guid id = default;
            string internalName = default;
            string defaultName = default;
            IList<InstrumentGroupNameLocalization> localizations = default;
            string pictureIdentifier = default;
            byte[] timestamp = default;
            string imageIdentifier = default;
            int ordinal = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("defaultName"))
                {
                    defaultName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizations"))
                {
                    var array = new List<InstrumentGroupNameLocalization>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(InstrumentGroupNameLocalization.DeserializeInstrumentGroupNameLocalization(item));
                    }
                    localizations = array;
                    continue;
                }
                if (property.NameEquals("pictureIdentifier"))
                {
                    pictureIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    timestamp = property.Value.GetBytesFromBase64("D");
                    continue;
                }
                if (property.NameEquals("imageIdentifier"))
                {
                    imageIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    // JsonElement.GetInt32 throws InvalidOperationException when ordinal is not a
                    // JSON number and FormatException when it does not fit in Int32; for example,
                    // 2147483648 fails.
                    ordinal = property.Value.GetInt32();
                    continue;
                }
            }
            return new InstrumentGroup(id, internalName, defaultName, localizations, pictureIdentifier, timestamp, imageIdentifier, ordinal);
        }

        /// <summary>
        /// Used by System.Text.Json through the class attribute. For a reference type like this
        /// one, System.Text.Json by default writes and reads JSON null itself without calling this
        /// converter, because HandleNull is false.
        /// </summary>
        internal class InstrumentGroupConverter : global::System.Text.Json.Serialization.JsonConverter<InstrumentGroup>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, InstrumentGroup model, global::System.Text.Json.JsonSerializerOptions options)
                => writer.WriteObjectValue(model);

            public override InstrumentGroup Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one complete JSON value and leaves the reader
                // positioned after it, as a converter's Read must. The document is disposed when
                // the method ends, so RootElement must not be used beyond this call;
                // deserialization completes here.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeInstrumentGroup(document.RootElement);
            }
        }
    }
}
