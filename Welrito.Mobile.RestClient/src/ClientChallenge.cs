/*
 * Models a challenge with a Guid id, two required strings, a validity window of two DateTimeOffset
 * values, a list of ClientChallengeEntry items and an optional image URL, and converts it to and
 * from JSON with both System.Text.Json and Newtonsoft.Json. The attributes send each library's
 * serializer to a nested converter. That converter calls the matching Write method or the matching
 * static DeserializeClientChallenge overload. Each entry is written and read by
 * ClientChallengeEntry's own serialization members, so the entries array follows that type's
 * format. Dates are written and parsed with the "O" format in both libraries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// These attributes send serialization of this type in either library through the nested
    /// converters below.
    /// </summary>
    [JsonConverter(typeof(ClientChallengeConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientChallengeNewtonsoftConverter))]
    public class ClientChallenge : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="ClientChallenge"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="localizedName"> The localizedName. </param>
        /// <param name="instrumentGroupInternalName"> The instrumentGroupInternalName. </param>
        /// <param name="validFrom"> The validFrom. </param>
        /// <param name="validTo"> The validTo. </param>
        /// <param name="entries"> The entries. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="localizedName"/>, <paramref name="instrumentGroupInternalName"/> or <paramref name="entries"/> is null. </exception>
        public ClientChallenge(Guid id, string localizedName, string instrumentGroupInternalName, DateTimeOffset validFrom, DateTimeOffset validTo, IEnumerable<ClientChallengeEntry> entries)
        {
            // The two strings and entries are checked. Neither the order of validFrom and validTo
            // nor the contents of entries are checked. ImageUrl is not a parameter, so it starts
            // null.
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (instrumentGroupInternalName == null)
            {
                throw new ArgumentNullException(nameof(instrumentGroupInternalName));
            }
            if (entries == null)
            {
                throw new ArgumentNullException(nameof(entries));
            }

            Id = id;
            LocalizedName = localizedName;
            InstrumentGroupInternalName = instrumentGroupInternalName;
            ValidFrom = validFrom;
            ValidTo = validTo;
            // ToList enumerates the sequence once, here, and stores a new list. Later changes to
            // the caller's collection do not reach Entries.
            Entries = entries.ToList();
        }

        /// <summary> Initializes a new instance of <see cref="ClientChallenge"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="localizedName"> The localizedName. </param>
        /// <param name="instrumentGroupInternalName"> The instrumentGroupInternalName. </param>
        /// <param name="validFrom"> The validFrom. </param>
        /// <param name="validTo"> The validTo. </param>
        /// <param name="entries"> The entries. </param>
        /// <param name="imageUrl"> The imageUrl. </param>
        internal ClientChallenge(Guid id, string localizedName, string instrumentGroupInternalName, DateTimeOffset validFrom, DateTimeOffset validTo, IList<ClientChallengeEntry> entries, string imageUrl)
        {
            // This constructor makes no checks and stores the entries list as given, without
            // copying. A JSON object with no entries property therefore gives an instance whose
            // Entries is null.
            Id = id;
            LocalizedName = localizedName;
            InstrumentGroupInternalName = instrumentGroupInternalName;
            ValidFrom = validFrom;
            ValidTo = validTo;
            Entries = entries;
            ImageUrl = imageUrl;
        }

        /// <summary> Gets or sets the id. </summary>
        public Guid Id { get; set; }
        /// <summary> Gets or sets the localizedName. </summary>
        public string LocalizedName { get; set; }
        /// <summary> Gets or sets the instrumentGroupInternalName. </summary>
        public string InstrumentGroupInternalName { get; set; }
        /// <summary> Gets or sets the validFrom. </summary>
        public DateTimeOffset ValidFrom { get; set; }
        /// <summary> Gets or sets the validTo. </summary>
        public DateTimeOffset ValidTo { get; set; }
        /// <summary> Gets the entries. </summary>
        public IList<ClientChallengeEntry> Entries { get; }
        /// <summary> Gets or sets the imageUrl. </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Writes the required properties first and imageUrl last. The entries array is always
        /// present, so an empty Entries list is written as [].
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("instrumentGroupInternalName");
            writer.WriteStringValue(InstrumentGroupInternalName);
            writer.WritePropertyName("validFrom");
            // The "O" format is the round-trip pattern. It keeps the offset and the fractional
            // seconds, and the readers parse with the same format string.
            writer.WriteStringValue(ValidFrom, "O");
            writer.WritePropertyName("validTo");
            writer.WriteStringValue(ValidTo, "O");
            writer.WritePropertyName("entries");
            writer.WriteStartArray();
            foreach (var item in Entries)
            {
                // Each entry goes to WriteObjectValue uncast. In the UTF-8 writer the entry is
                // cast to IUtf8JsonSerializable first.
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            // imageUrl is emitted only when Optional.IsDefined accepts it. A non-null value is
            // written as a string, and otherwise an explicit JSON null is written.
            if (Optional.IsDefined(ImageUrl))
            {
                if (ImageUrl != null)
                {
                    writer.WritePropertyName("imageUrl");
                    writer.WriteStringValue(ImageUrl);
                }
                else
                {
                    writer.WriteNull("imageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Fills locals from the matching property names and skips unknown ones. Missing required
        /// values stay at their defaults: Guid.Empty for id, default(DateTimeOffset) for the dates,
        /// and null for the strings and entries.
        /// </summary>
        internal static ClientChallenge DeserializeClientChallenge(Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            string localizedName = default;
            string instrumentGroupInternalName = default;
            DateTimeOffset validFrom = default;
            DateTimeOffset validTo = default;
            IList<ClientChallengeEntry> entries = default;
            Optional<string> imageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("instrumentGroupInternalName"))
                {
                    instrumentGroupInternalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("validFrom"))
                {
                    // The date is parsed with the same "O" format the writers use, so a written
                    // challenge reads back with the same instants and offsets.
                    validFrom = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("validTo"))
                {
                    validTo = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("entries"))
                {
                    // A new list is built each time the name appears. A repeated entries property
                    // replaces the earlier list instead of adding to it, and [] yields an empty
                    // list, not null.
                    List<ClientChallengeEntry> array = new List<ClientChallengeEntry>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        array.Add(ClientChallengeEntry.DeserializeClientChallengeEntry(item));
                    }
                    entries = array;
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    // A JSON null marks imageUrl as defined with a null value. A missing property
                    // leaves the Optional undefined.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        imageUrl = null;
                        continue;
                    }
                    imageUrl = property.Item2.GetString();
                    continue;
                }
            }
            // The internal constructor is used, so required properties that are missing do not
            // raise ArgumentNullException here. The entries list is stored without a copy.
            return new ClientChallenge(id, localizedName, instrumentGroupInternalName, validFrom, validTo, entries, imageUrl.Value);
        }

        /// <summary>
        /// Mirrors the Newtonsoft writer, including the order of properties and the rules for
        /// imageUrl. It is reachable only through an IUtf8JsonSerializable reference.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("instrumentGroupInternalName");
            writer.WriteStringValue(InstrumentGroupInternalName);
            writer.WritePropertyName("validFrom");
            writer.WriteStringValue(ValidFrom, "O");
            writer.WritePropertyName("validTo");
            writer.WriteStringValue(ValidTo, "O");
            writer.WritePropertyName("entries");
            writer.WriteStartArray();
            foreach (var item in Entries)
            {
                // The cast makes each entry go through its IUtf8JsonSerializable writer, the same
                // way the converter writes this model.
                writer.WriteObjectValue((IUtf8JsonSerializable)item);
            }
            writer.WriteEndArray();
            if (Optional.IsDefined(ImageUrl))
            {
                if (ImageUrl != null)
                {
                    writer.WritePropertyName("imageUrl");
                    writer.WriteStringValue(ImageUrl);
                }
                else
                {
                    writer.WriteNull("imageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// This is the JsonElement version of the reader, with the same matching and default rules.
        /// EnumerateArray throws when entries is not an array, and GetGuid throws when id is not a
        /// GUID string.
        /// </summary>
        internal static ClientChallenge DeserializeClientChallenge(JsonElement element)
        {
            Guid id = default;
            string localizedName = default;
            string instrumentGroupInternalName = default;
            DateTimeOffset validFrom = default;
            DateTimeOffset validTo = default;
            IList<ClientChallengeEntry> entries = default;
            Optional<string> imageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("instrumentGroupInternalName"))
                {
                    instrumentGroupInternalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("validFrom"))
                {
                    validFrom = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("validTo"))
                {
                    validTo = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("entries"))
                {
                    List<ClientChallengeEntry> array = new List<ClientChallengeEntry>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(ClientChallengeEntry.DeserializeClientChallengeEntry(item));
                    }
                    entries = array;
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    // Same rule as the Newtonsoft reader: an explicit null is kept apart from an
                    // imageUrl that is missing.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        imageUrl = null;
                        continue;
                    }
                    imageUrl = property.Value.GetString();
                    continue;
                }
            }
            return new ClientChallenge(id, localizedName, instrumentGroupInternalName, validFrom, validTo, entries, imageUrl.Value);
        }

        internal class ClientChallengeConverter : JsonConverter<ClientChallenge>
        {
            public override void Write(Utf8JsonWriter writer, ClientChallenge model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue((IUtf8JsonSerializable)model);
            }
            public override ClientChallenge Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The root element is read before the document is disposed at the end of this
                // method, because the JsonElement values belong to that document.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeClientChallenge(document.RootElement);
            }
        }

        internal class ClientChallengeNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientChallenge>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientChallenge model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as JSON null, so Write always has an instance.
                if (model is null) writer.WriteNull(); else model.Write(writer);
            }
            /// <summary>
            /// existingValue and hasExistingValue are ignored. Each non-null read builds a new
            /// ClientChallenge with a new entries list.
            /// </summary>
            public override ClientChallenge ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientChallenge existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                // JObject.Load requires an object token, so a JSON null for a challenge is
                // returned as null before it.
                return DeserializeClientChallenge(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
    }
}
