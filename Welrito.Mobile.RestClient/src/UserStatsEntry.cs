/*
 * Holds one group's counters (results played, songs accomplished, and a count of accomplished
 * songs for each accomplishment name) and converts them to and from JSON with System.Text.Json or
 * Newtonsoft.Json. UserStats keeps these as its dictionary values and calls
 * DeserializeUserStatsEntry for each one. Writing emits the two counters and then the
 * per-accomplishment map as a nested object of integers. Reading accepts the properties in any
 * order and ignores unknown ones. It builds the instance through the public constructor, so a
 * missing map makes the read throw.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [System.Text.Json.Serialization.JsonConverter(typeof(UserStatsEntryConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(UserStatsEntryNewtonsoftConverter))]
    public class UserStatsEntry : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="UserStatsEntry"/>. </summary>
        /// <param name="numberOfPlayedResults"> The number of played results. </param>
        /// <param name="numberOfAccomplishedSongs"> The number of accomplished songs. </param>
        /// <param name="numbersOfAccomplishedSongsPerAccomplishment"> The numbers of accomplished songs per accomplishment. </param>
        /// <exception cref="global::System.ArgumentNullException"> <paramref name="numbersOfAccomplishedSongsPerAccomplishment"/> is null. </exception>
        public UserStatsEntry(int numberOfPlayedResults, int numberOfAccomplishedSongs, global::System.Collections.Generic.IDictionary<string, int> numbersOfAccomplishedSongsPerAccomplishment)
        {
            NumberOfPlayedResults = numberOfPlayedResults;
            NumberOfAccomplishedSongs = numberOfAccomplishedSongs;
            // The two counters are stored before the dictionary check and are not range-checked,
            // so negative values pass. The dictionary is kept by reference and its property has no
            // setter, so only its contents can change later.
            if (numbersOfAccomplishedSongsPerAccomplishment == null)
            {
                throw new global::System.ArgumentNullException(nameof(numbersOfAccomplishedSongsPerAccomplishment));
            }
            NumbersOfAccomplishedSongsPerAccomplishment = numbersOfAccomplishedSongsPerAccomplishment;
        }
        /// <summary> The number of played results. </summary>
        public int NumberOfPlayedResults { get; set; }
        /// <summary> The number of accomplished songs. </summary>
        public int NumberOfAccomplishedSongs { get; set; }
        /// <summary> The numbers of accomplished songs per accomplishment. </summary>
        public global::System.Collections.Generic.IDictionary<string, int> NumbersOfAccomplishedSongsPerAccomplishment { get; }

        internal class UserStatsEntryNewtonsoftConverter : Newtonsoft.Json.JsonConverter<UserStatsEntry>
        {
            /// <summary>
            /// A null entry is written as a JSON null instead of an object.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, UserStatsEntry model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }
            public override UserStatsEntry ReadJson(Newtonsoft.Json.JsonReader reader, global::System.Type typeToConvert, UserStatsEntry existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A null token returns null here, so JObject.Load below is reached only for other
                // tokens.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // The entire object is buffered into a JObject before mapping, which also leaves
                // the reader past the object's closing brace.
                return DeserializeUserStatsEntry(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class UserStatsEntryConverter : System.Text.Json.Serialization.JsonConverter<UserStatsEntry>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, UserStatsEntry model, System.Text.Json.JsonSerializerOptions options)
            {
                // The options are ignored, and the property names are the fixed ones in the Write
                // methods.
                writer.WriteObjectValue(model);
            }
            public override UserStatsEntry Read(ref System.Text.Json.Utf8JsonReader reader, global::System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads one complete value. The entry copies out the ints and a new
                // dictionary before the document is disposed at the end of Read.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeUserStatsEntry(document.RootElement);
            }
        }

        void Azure.Core.IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            // Example output:
            // {"numberOfPlayedResults":12,"numberOfAccomplishedSongs":5,"numbersOfAccomplishedSongsPerAccomplishment":{"x":3}}.
            writer.WriteStartObject();
            writer.WritePropertyName("numberOfPlayedResults");
            writer.WriteNumberValue(NumberOfPlayedResults);
            writer.WritePropertyName("numberOfAccomplishedSongs");
            writer.WriteNumberValue(NumberOfAccomplishedSongs);
            writer.WritePropertyName("numbersOfAccomplishedSongsPerAccomplishment");
            writer.WriteStartObject();
            // Entries are written in the dictionary's enumeration order, and an empty dictionary
            // is written as {}.
            foreach (var item in NumbersOfAccomplishedSongsPerAccomplishment)
            {
                writer.WritePropertyName(item.Key);
                writer.WriteNumberValue(item.Value);
            }
            writer.WriteEndObject();
            writer.WriteEndObject();
        }

        /// <summary>
        /// This is the Newtonsoft mirror of the method above. The nested converter's WriteJson
        /// calls it, so both methods must keep the same names and order.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("numberOfPlayedResults");
            writer.WriteNumberValue(NumberOfPlayedResults);
            writer.WritePropertyName("numberOfAccomplishedSongs");
            writer.WriteNumberValue(NumberOfAccomplishedSongs);
            writer.WritePropertyName("numbersOfAccomplishedSongsPerAccomplishment");
            writer.WriteStartObject();
            foreach (var item in NumbersOfAccomplishedSongsPerAccomplishment)
            {
                writer.WritePropertyName(item.Key);
                writer.WriteNumberValue(item.Value);
            }
            writer.WriteEndObject();
            writer.WriteEndObject();
        }

        /// <summary>
        /// Absent counters stay 0. For example, {"numbersOfAccomplishedSongsPerAccomplishment":{}}
        /// maps to 0, 0 and an empty dictionary.
        /// </summary>
        internal static UserStatsEntry DeserializeUserStatsEntry(System.Text.Json.JsonElement element)
        {
            int numberOfPlayedResults = default;
            int numberOfAccomplishedSongs = default;
            Dictionary<string, int> numbersOfAccomplishedSongsPerAccomplishment = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("numberOfPlayedResults"))
                {
                    // GetInt32 throws on fractions, on values that are not numbers and on values
                    // beyond the Int32 range.
                    numberOfPlayedResults = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("numberOfAccomplishedSongs"))
                {
                    numberOfAccomplishedSongs = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("numbersOfAccomplishedSongsPerAccomplishment"))
                {
                    // A new dictionary for each occurrence means a repeated map key replaces the
                    // earlier map. Within one map, a name that appears twice makes Add throw
                    // ArgumentException.
                    Dictionary<string, int> dictionary = new Dictionary<string, int>();
                    foreach (var property0 in property.Value.EnumerateObject())
                    {
                        dictionary.Add(property0.Name, property0.Value.GetInt32());
                    }
                    numbersOfAccomplishedSongsPerAccomplishment = dictionary;
                    continue;
                }
            }
            // If the loop ends without seeing the map, the map is still null and the public
            // constructor throws ArgumentNullException.
            return new UserStatsEntry(numberOfPlayedResults, numberOfAccomplishedSongs, numbersOfAccomplishedSongsPerAccomplishment);
        }

        /// <summary>
        /// This is the Newtonsoft mirror of the JsonElement overload, used by ReadJson and by
        /// UserStats. Item1 is the name and Item2 the value token.
        /// </summary>
        internal static UserStatsEntry DeserializeUserStatsEntry(Newtonsoft.Json.Linq.JToken element)
        {
            int numberOfPlayedResults = default;
            int numberOfAccomplishedSongs = default;
            Dictionary<string, int> numbersOfAccomplishedSongsPerAccomplishment = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("numberOfPlayedResults"))
                {
                    numberOfPlayedResults = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("numberOfAccomplishedSongs"))
                {
                    numberOfAccomplishedSongs = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("numbersOfAccomplishedSongsPerAccomplishment"))
                {
                    Dictionary<string, int> dictionary = new Dictionary<string, int>();
                    foreach (var property0 in property.Item2.EnumerateObject())
                    {
                        // Each value is read as an Int32 and keyed by the member name as written
                        // in the JSON, with no change of case.
                        dictionary.Add(property0.Item1, property0.Item2.GetInt32());
                    }
                    numbersOfAccomplishedSongsPerAccomplishment = dictionary;
                    continue;
                }
            }
            return new UserStatsEntry(numberOfPlayedResults, numberOfAccomplishedSongs, numbersOfAccomplishedSongsPerAccomplishment);
        }
    }
}
