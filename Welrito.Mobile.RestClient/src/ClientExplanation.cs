/*
 * A lesson entry (it derives from ClientLessonEntry) that adds an ordered list of
 * ClientExplanationEntry items to the inherited id, ordinal, lesson id, discriminator, localized
 * name and image URL, with JSON support through both Newtonsoft.Json and System.Text.Json. Nested
 * converters chosen by the class attributes send writing to the two Write methods and reading to
 * the two DeserializeClientExplanation overloads, which share the same property names and rules.
 * The public constructor copies the caller's entries into a new list, while the internal one used
 * by the deserializers keeps the list it is handed. Entries are written first, then the inherited
 * fields, and each item is serialized by ClientExplanationEntry itself.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using Azure.Core;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The ClientExplanation. </summary>
    [JsonConverter(typeof(ClientExplanation.ClientExplanationNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientExplanation.ClientExplanationConverter))]
    public class ClientExplanation : ClientLessonEntry, INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft.Json adapter: null stays null in both directions, and anything else goes
        /// through Write or the JToken deserializer.
        /// </summary>
        internal class ClientExplanationNewtonsoftConverter : JsonConverter<ClientExplanation>
        {
            public override void WriteJson(JsonWriter writer, ClientExplanation model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ClientExplanation ReadJson(JsonReader reader, Type typeToConvert, ClientExplanation existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load throws when the reader is not at the start of an object, so an
                // array or plain value fails here rather than in the deserializer.
                return DeserializeClientExplanation(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class ClientExplanationConverter : System.Text.Json.Serialization.JsonConverter<ClientExplanation>
        {
            /// <summary>
            /// With default settings System.Text.Json handles null values itself, so model is an
            /// object here, and the cast selects the explicit IUtf8JsonSerializable.Write.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, ClientExplanation model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue((IUtf8JsonSerializable)model);
            }

            public override ClientExplanation Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads one complete value and moves the reader past it; the document
                // is disposed on return, after the model has been built from it.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeClientExplanation(document.RootElement);
            }
        }
        /// <summary> Initializes a new instance of <see cref="ClientExplanation"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="ordinal"> The ordinal. </param>
        /// <param name="lessonId"> The lesson id. </param>
        /// <param name="discriminator"> The discriminator. </param>
        /// <param name="localizedName"> The localized name. </param>
        /// <param name="localizedImageUrl"> The localized image url. </param>
        /// <param name="entries"> The entries. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="discriminator"/> or <paramref name="localizedName"/> or <paramref name="localizedImageUrl"/> or <paramref name="entries"/> is null. </exception>
        public ClientExplanation(Guid id, int ordinal, Guid lessonId, string discriminator, string localizedName, string localizedImageUrl, IEnumerable<ClientExplanationEntry> entries) : base(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl)
        {
            // These checks run only after the base constructor has already received the same
            // values, so any check the base class makes happens first.
            if (discriminator == null)
            {
                throw new ArgumentNullException(nameof(discriminator));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (localizedImageUrl == null)
            {
                throw new ArgumentNullException(nameof(localizedImageUrl));
            }
            // This constructor demands a sequence, unlike the internal one; an empty sequence is
            // accepted and gives an empty Entries.
            if (entries == null)
            {
                throw new ArgumentNullException(nameof(entries));
            }

            // ToList enumerates the sequence once into a new List, so later changes to the
            // caller's collection don't reach Entries, and a deferred query is evaluated here
            // rather than at write time.
            Entries = entries.ToList();
        }

        /// <summary> Initializes a new instance of <see cref="ClientExplanation"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="ordinal"> The ordinal. </param>
        /// <param name="lessonId"> The lesson id. </param>
        /// <param name="discriminator"> The discriminator. </param>
        /// <param name="localizedName"> The localized name. </param>
        /// <param name="localizedImageUrl"> The localized image url. </param>
        /// <param name="entries"> The entries. </param>
        internal ClientExplanation(Guid id, int ordinal, Guid lessonId, string discriminator, string localizedName, string localizedImageUrl, IList<ClientExplanationEntry> entries) : base(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl)
        {
            // Both deserializers use this constructor. It checks the same three strings but not
            // entries, so JSON without an "entries" property arrives here with a null list and
            // stores it.
            if (discriminator == null)
            {
                throw new ArgumentNullException(nameof(discriminator));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (localizedImageUrl == null)
            {
                throw new ArgumentNullException(nameof(localizedImageUrl));
            }

            // The list is stored as given, without a copy, so the List built by a deserializer
            // becomes Entries directly.
            Entries = entries;
        }

        /// <summary> Gets the entries. </summary>
        public IList<ClientExplanationEntry> Entries { get; }

        /// <summary>
        /// Writes entries first and then the inherited fields. The deserializers don't depend on
        /// this order, but the System.Text.Json writer below keeps it so both libraries produce the
        /// same text.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("entries");
            writer.WriteStartArray();
            // Each item is written through WriteObjectValue in list order; an empty list produces
            // an empty JSON array.
            foreach (var item in Entries)
            {
                writer.WriteObjectValue(item);
            }

            writer.WriteEndArray();
            writer.WritePropertyName("id");
            // id and lessonId are written as JSON strings, which the readers below parse back with
            // GetGuid.
            writer.WriteStringValue(Id);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("discriminator");
            writer.WriteStringValue(Discriminator);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedImageUrl");
            writer.WriteStringValue(LocalizedImageUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a JSON object in one pass over its properties. Each known name overwrites its
        /// local, so a repeated name keeps its last value, and unknown names are skipped. Absent
        /// numbers and Guids stay at their defaults, while absent strings stay null and make the
        /// constructor throw.
        /// </summary>
        internal static ClientExplanation DeserializeClientExplanation(Newtonsoft.Json.Linq.JToken element)
        {
            IList<ClientExplanationEntry> entries = default;
            Guid id = default;
            int ordinal = default;
            Guid lessonId = default;
            string discriminator = default;
            string localizedName = default;
            string localizedImageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("entries"))
                {
                    // A fresh list is built for each "entries" property, so a repeated property
                    // replaces the earlier list instead of appending to it; an empty JSON array
                    // gives an empty list.
                    List<ClientExplanationEntry> array = new List<ClientExplanationEntry>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        // Items are decoded in array order by ClientExplanationEntry's JToken
                        // deserializer, so Entries keeps the order the JSON gave.
                        array.Add(ClientExplanationEntry.DeserializeClientExplanationEntry(item));
                    }
                    entries = array;
                    continue;
                }
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    // The ordinal is read as a 32-bit int; on the JsonElement path, GetInt32
                    // throws FormatException for fractional or out-of-range numbers.
                    ordinal = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("lessonId"))
                {
                    lessonId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("discriminator"))
                {
                    // The discriminator is read like any other string; this method doesn't use it
                    // to choose a type.
                    discriminator = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedImageUrl"))
                {
                    localizedImageUrl = property.Item2.GetString();
                    continue;
                }
            }
            // Because the internal constructor is used, the deserialized list is kept without
            // copying and a missing "entries" is not rejected.
            return new ClientExplanation(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl, entries);
        }

        /// <summary>
        /// This is reached from the System.Text.Json converter through the interface cast, and its
        /// property order and value shapes match the Newtonsoft.Json Write.
        /// </summary>
        void IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("entries");
            writer.WriteStartArray();
            foreach (var item in Entries)
            {
                writer.WriteObjectValue(item);
            }

            writer.WriteEndArray();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("discriminator");
            writer.WriteStringValue(Discriminator);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedImageUrl");
            writer.WriteStringValue(LocalizedImageUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same logic as the JToken overload, here over a JsonElement and read with the standard
        /// JsonElement getters.
        /// </summary>
        internal static ClientExplanation DeserializeClientExplanation(System.Text.Json.JsonElement element)
        {
            IList<ClientExplanationEntry> entries = default;
            Guid id = default;
            int ordinal = default;
            Guid lessonId = default;
            string discriminator = default;
            string localizedName = default;
            string localizedImageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("entries"))
                {
                    List<ClientExplanationEntry> array = new List<ClientExplanationEntry>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(ClientExplanationEntry.DeserializeClientExplanationEntry(item));
                    }
                    entries = array;
                    continue;
                }
                if (property.NameEquals("id"))
                {
                    // GetGuid throws FormatException when the string is not a Guid, and
                    // InvalidOperationException when the value is not a string at all.
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    ordinal = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("lessonId"))
                {
                    lessonId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("discriminator"))
                {
                    // GetString returns null for a JSON null, which then fails the constructor's
                    // discriminator check, the same as an absent property.
                    discriminator = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedImageUrl"))
                {
                    localizedImageUrl = property.Value.GetString();
                    continue;
                }
            }
            // Ends in the internal constructor, exactly like the JToken path.
            return new ClientExplanation(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl, entries);
        }
    }
}
