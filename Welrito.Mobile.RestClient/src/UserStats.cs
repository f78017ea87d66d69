/*
 * Holds per-user play statistics (a user id, a total of played seconds, and a map from instrument
 * group name to a UserStatsEntry) and converts them to and from JSON with System.Text.Json or
 * Newtonsoft.Json. Attributes point each serializer at a nested converter, which writes through
 * the model's Write methods and reads through a DeserializeUserStats overload. Map values are
 * written with WriteObjectValue and read with UserStatsEntry.DeserializeUserStatsEntry, so the two
 * classes must agree on the shape of an entry. Deserialization always goes through the public
 * constructor, so the map must be present in the JSON.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [System.Text.Json.Serialization.JsonConverter(typeof(UserStatsConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(UserStatsNewtonsoftConverter))]
    public class UserStats : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="UserStats"/>. </summary>
        /// <param name="userId"> The user id. </param>
        /// <param name="statEntriesByInstrumentGroup"> The stat entries by instrument group. </param>
        /// <param name="playedSeconds"> The played seconds. </param>
        /// <exception cref="global::System.ArgumentNullException"> <paramref name="statEntriesByInstrumentGroup"/> is null. </exception>
        public UserStats(global::System.Guid userId, global::System.Collections.Generic.IDictionary<string, UserStatsEntry> statEntriesByInstrumentGroup, int playedSeconds)
        {
            UserId = userId;
            // Only the dictionary is checked: userId may be Guid.Empty and playedSeconds may be
            // zero or negative. The dictionary is stored by reference, so later changes the caller
            // makes to it show through StatEntriesByInstrumentGroup.
            if (statEntriesByInstrumentGroup == null)
            {
                throw new global::System.ArgumentNullException(nameof(statEntriesByInstrumentGroup));
            }
            StatEntriesByInstrumentGroup = statEntriesByInstrumentGroup;
            PlayedSeconds = playedSeconds;
        }
        /// <summary> The user id. </summary>
        public global::System.Guid UserId { get; set; }
        /// <summary> The stat entries by instrument group. </summary>
        public global::System.Collections.Generic.IDictionary<string, UserStatsEntry> StatEntriesByInstrumentGroup { get; }
        /// <summary> The played seconds. </summary>
        public int PlayedSeconds { get; set; }

        internal class UserStatsNewtonsoftConverter : Newtonsoft.Json.JsonConverter<UserStats>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, UserStats model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }
            /// <summary>
            /// Any existingValue is discarded, and a fresh UserStats is returned for every object
            /// token.
            /// </summary>
            public override UserStats ReadJson(Newtonsoft.Json.JsonReader reader, global::System.Type typeToConvert, UserStats existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // Throws when the current token is not an object or a JSON null.
                return DeserializeUserStats(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class UserStatsConverter : System.Text.Json.Serialization.JsonConverter<UserStats>
        {
            /// <summary>
            /// The serializer options are not passed on, so the property names are the fixed ones
            /// in Write whatever naming policy is set.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, UserStats model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override UserStats Read(ref System.Text.Json.Utf8JsonReader reader, global::System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // The document is disposed when Read returns. DeserializeUserStats builds new
                // dictionaries and entries before then, so nothing that depends on the document
                // outlives it.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeUserStats(document.RootElement);
            }
        }

        void Azure.Core.IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            // Writes userId, then the entry map as a nested object, then playedSeconds. Each
            // dictionary key becomes a property name as is.
            writer.WriteStartObject();
            writer.WritePropertyName("userId");
            writer.WriteStringValue(UserId);
            writer.WritePropertyName("statEntriesByInstrumentGroup");
            writer.WriteStartObject();
            foreach (var item in StatEntriesByInstrumentGroup)
            {
                writer.WritePropertyName(item.Key);
                writer.WriteObjectValue(item.Value);
            }
            writer.WriteEndObject();
            writer.WritePropertyName("playedSeconds");
            // The integer is written as a plain number, e.g. 3600 for one hour of play.
            writer.WriteNumberValue(PlayedSeconds);
            writer.WriteEndObject();
        }

        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("userId");
            writer.WriteStringValue(UserId);
            writer.WritePropertyName("statEntriesByInstrumentGroup");
            writer.WriteStartObject();
            foreach (var item in StatEntriesByInstrumentGroup)
            {
                writer.WritePropertyName(item.Key);
                writer.WriteObjectValue(item.Value);
            }
            writer.WriteEndObject();
            writer.WritePropertyName("playedSeconds");
            writer.WriteNumberValue(PlayedSeconds);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Order does not matter and unknown properties are skipped. A missing "playedSeconds"
        /// gives 0 and a missing "userId" gives Guid.Empty.
        /// </summary>
        internal static UserStats DeserializeUserStats(System.Text.Json.JsonElement element)
        {
            System.Guid userId = default;
            Dictionary<string, UserStatsEntry> statEntriesByInstrumentGroup = default;
            int playedSeconds = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("userId"))
                {
                    userId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("statEntriesByInstrumentGroup"))
                {
                    // A new dictionary is built for each occurrence, so a repeated
                    // "statEntriesByInstrumentGroup" replaces the earlier map instead of merging
                    // with it. An empty object gives an empty dictionary, which the constructor
                    // accepts.
                    Dictionary<string, UserStatsEntry> dictionary = new Dictionary<string, UserStatsEntry>();
                    foreach (var property0 in property.Value.EnumerateObject())
                    {
                        // Add throws ArgumentException if the same group name appears twice inside
                        // one object; JsonElement enumeration does return such repeats.
                        dictionary.Add(property0.Name, UserStatsEntry.DeserializeUserStatsEntry(property0.Value));
                    }
                    statEntriesByInstrumentGroup = dictionary;
                    continue;
                }
                if (property.NameEquals("playedSeconds"))
                {
                    // GetInt32 throws when the number has a fractional part or lies outside the
                    // Int32 range, e.g. 3000000000.
                    playedSeconds = property.Value.GetInt32();
                    continue;
                }
            }
            // If the map was absent, statEntriesByInstrumentGroup is still null, the constructor
            // throws ArgumentNullException and the whole read fails.
            return new UserStats(userId, statEntriesByInstrumentGroup, playedSeconds);
        }

        /// <summary>
        /// This overload mirrors the JsonElement overload for a JObject. Item1 is the member name
        /// and Item2 its value.
        /// </summary>
        internal static UserStats DeserializeUserStats(Newtonsoft.Json.Linq.JToken element)
        {
            System.Guid userId = default;
            Dictionary<string, UserStatsEntry> statEntriesByInstrumentGroup = default;
            int playedSeconds = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("userId"))
                {
                    userId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("statEntriesByInstrumentGroup"))
                {
                    Dictionary<string, UserStatsEntry> dictionary = new Dictionary<string, UserStatsEntry>();
                    foreach (var property0 in property.Item2.EnumerateObject())
                    {
                        // Each nested token goes to the Newtonsoft overload of
                        // DeserializeUserStatsEntry, so the Newtonsoft path never touches a
                        // JsonElement.
                        dictionary.Add(property0.Item1, UserStatsEntry.DeserializeUserStatsEntry(property0.Item2));
                    }
                    statEntriesByInstrumentGroup = dictionary;
                    continue;
                }
                if (property.NameEquals("playedSeconds"))
                {
                    playedSeconds = property.Item2.GetInt32();
                    continue;
                }
            }
            return new UserStats(userId, statEntriesByInstrumentGroup, playedSeconds);
        }
    }
}
