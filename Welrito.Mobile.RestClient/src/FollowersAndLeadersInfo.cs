/*
 * Carries two integer counts, one of followers and one of leaders, and converts them to and from
 * JSON for Newtonsoft.Json and System.Text.Json through nested converters named in the class
 * attributes. Both Write methods emit numberOfFollowers and then numberOfLeaders as JSON numbers,
 * and the two deserializers read them back by name. The constructor validates nothing, so a
 * missing key never causes an error; it simply leaves that count at zero.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using global::Azure.Core;
    using global::Newtonsoft.Json;
    using global::Welrito.Mobile.RestClient.Internal;
    using System;

    [JsonConverter(typeof(FollowersAndLeadersInfoNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FollowersAndLeadersInfoConverter))]
    public class FollowersAndLeadersInfo : INewtonsoftJsonSerializable, global::Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// There are no range checks, so negative counts are accepted as given.
        /// </summary>
        public FollowersAndLeadersInfo(int numberOfFollowers, int numberOfLeaders)
        {
            NumberOfFollowers = numberOfFollowers;
            NumberOfLeaders = numberOfLeaders;
        }

        /// <summary> Gets or sets the number of followers. </summary>
        public int NumberOfFollowers { get; set; }
        /// <summary> Gets or sets the number of leaders. </summary>
        public int NumberOfLeaders { get; set; }

        /// <summary>
        /// Writes the Newtonsoft form. The key names must match those the deserializers compare
        /// against, or a round trip silently yields zeros instead of failing.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("numberOfFollowers");
            writer.WriteNumberValue(NumberOfFollowers);
            writer.WritePropertyName("numberOfLeaders");
            writer.WriteNumberValue(NumberOfLeaders);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Both counts default to 0, so {"numberOfLeaders":5} yields 0 followers and 5 leaders.
        /// Unknown keys are ignored, and a repeated key keeps its last value.
        /// </summary>
        internal static FollowersAndLeadersInfo DeserializeFollowersAndLeadersInfo(global::Newtonsoft.Json.Linq.JToken element)
        {
            int numberOfFollowers = default;
            int numberOfLeaders = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("numberOfFollowers"))
                {
                    numberOfFollowers = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("numberOfLeaders"))
                {
                    numberOfLeaders = property.Item2.GetInt32();
                    continue;
                }
            }
            return new FollowersAndLeadersInfo(numberOfFollowers, numberOfLeaders);
        }

        /// <summary>
        /// Explicit interface implementation for System.Text.Json, producing the same two-number
        /// object as the Newtonsoft Write.
        /// </summary>
        void global::Azure.Core.IUtf8JsonSerializable.Write(global::System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("numberOfFollowers");
            writer.WriteNumberValue(NumberOfFollowers);
            writer.WritePropertyName("numberOfLeaders");
            writer.WriteNumberValue(NumberOfLeaders);
            writer.WriteEndObject();
        }

        internal static FollowersAndLeadersInfo DeserializeFollowersAndLeadersInfo(global::System.Text.Json.JsonElement element)
        {
            int numberOfFollowers = default;
            int numberOfLeaders = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("numberOfFollowers"))
                {
                    // JsonElement.GetInt32 throws FormatException when the number is not an
                    // integer or lies outside the Int32 range. A count of 3000000000 or 1.5
                    // therefore makes the whole read fail instead of being clamped or rounded.
                    numberOfFollowers = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("numberOfLeaders"))
                {
                    numberOfLeaders = property.Value.GetInt32();
                    continue;
                }
            }
            // After a read, zero is ambiguous: it may be a real count of zero or an absent key.
            return new FollowersAndLeadersInfo(numberOfFollowers, numberOfLeaders);
        }
        /// <summary>
        /// A null model is written as JSON null; ReadJson maps JSON null back to null and loads
        /// anything else as an object.
        /// </summary>
        internal class FollowersAndLeadersInfoNewtonsoftConverter : JsonConverter<FollowersAndLeadersInfo>
        {
            public override void WriteJson(JsonWriter writer, FollowersAndLeadersInfo model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override FollowersAndLeadersInfo ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, FollowersAndLeadersInfo existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                return DeserializeFollowersAndLeadersInfo(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        internal class FollowersAndLeadersInfoConverter : global::System.Text.Json.Serialization.JsonConverter<FollowersAndLeadersInfo>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, FollowersAndLeadersInfo model, global::System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override FollowersAndLeadersInfo Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // The parsed document lives only until Read returns;
                // DeserializeFollowersAndLeadersInfo has already copied both integers out of
                // RootElement by then.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeFollowersAndLeadersInfo(document.RootElement);
            }
        }
    }
}
