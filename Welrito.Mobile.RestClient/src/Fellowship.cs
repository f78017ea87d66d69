/*
 * Maps a follow relationship between two users to and from JSON with either Newtonsoft.Json or
 * System.Text.Json, and the attributes on the class route each serializer to its nested converter.
 * Writing goes through one of two Write methods that emit the same five properties in the same
 * order. Reading goes through the matching DeserializeFellowship overload, which collects the
 * properties by name and then calls the validating constructor. Because both deserializers end in
 * that constructor, a payload missing follower, leader, fellowshipSource or timestamp fails with
 * ArgumentNullException instead of producing a partial model.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using global::Azure.Core;
    using global::Newtonsoft.Json;
    using global::Welrito.Mobile.RestClient.Internal;
    using System;

    [JsonConverter(typeof(FellowshipNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FellowshipConverter))]
    public class Fellowship : INewtonsoftJsonSerializable, global::Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// Only the reference-typed arguments are checked; CreatedAt is a struct and accepts any
        /// value, including default. The checks apply only here, because every property has a
        /// public setter and can be set to null afterwards.
        /// </summary>
        public Fellowship(DateTimeOffset createdAt, User follower, User leader, string fellowshipSource, byte[] timestamp)
        {
            if (follower == null)
            {
                throw new ArgumentNullException(nameof(follower));
            }
            if (leader == null)
            {
                throw new ArgumentNullException(nameof(leader));
            }
            if (fellowshipSource == null)
            {
                throw new ArgumentNullException(nameof(fellowshipSource));
            }
            if (timestamp == null)
            {
                throw new ArgumentNullException(nameof(timestamp));
            }

            CreatedAt = createdAt;
            Follower = follower;
            Leader = leader;
            FellowshipSource = fellowshipSource;
            Timestamp = timestamp;
        }

        /// <summary> Gets or sets the created at. </summary>
        public DateTimeOffset CreatedAt { get; set; }
        /// <summary> Gets or sets the follower. </summary>
        public User Follower { get; set; }
        /// <summary> Gets or sets the leader. </summary>
        public User Leader { get; set; }
        /// <summary> Gets or sets the fellowship source. </summary>
        public string FellowshipSource { get; set; }
        /// <summary> Gets or sets the timestamp. </summary>
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Emits the Newtonsoft form. The property names and their order must stay in step with the
        /// System.Text.Json Write below and with the strings the deserializers match, or a round
        /// trip would lose fields. CreatedAt uses the "O" round-trip format so its offset survives.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("createdAt");
            writer.WriteStringValue(CreatedAt, "O");
            writer.WritePropertyName("follower");
            writer.WriteObjectValue(Follower);
            writer.WritePropertyName("leader");
            writer.WriteObjectValue(Leader);
            writer.WritePropertyName("fellowshipSource");
            writer.WriteStringValue(FellowshipSource);
            writer.WritePropertyName("timestamp");
            writer.WriteBase64StringValue(Timestamp, "D");
            writer.WriteEndObject();
        }

        /// <summary>
        /// Every local starts at its default, so a key absent from the payload leaves follower,
        /// leader, fellowshipSource or timestamp null, and the constructor call at the end throws;
        /// createdAt instead silently stays default. Unknown keys fall through all the checks and
        /// are ignored, and a repeated key overwrites the earlier value.
        /// </summary>
        internal static Fellowship DeserializeFellowship(global::Newtonsoft.Json.Linq.JToken element)
        {
            DateTimeOffset createdAt = default;
            User follower = default;
            User leader = default;
            string fellowshipSource = default;
            byte[] timestamp = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("createdAt"))
                {
                    // Parsed with the same "O" format that Write emits, so the two must change
                    // together.
                    createdAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("follower"))
                {
                    // Nested users are parsed by User's own deserializer, so their required fields
                    // are enforced there.
                    follower = User.DeserializeUser(property.Item2);
                    continue;
                }
                if (property.NameEquals("leader"))
                {
                    leader = User.DeserializeUser(property.Item2);
                    continue;
                }
                if (property.NameEquals("fellowshipSource"))
                {
                    fellowshipSource = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    // Timestamp is decoded from base64 text with the same "D" format argument that
                    // Write passes, so the two must change together.
                    timestamp = property.Item2.GetBytesFromBase64("D");
                    continue;
                }
            }
            return new Fellowship(createdAt, follower, leader, fellowshipSource, timestamp);
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IUtf8JsonSerializable
        /// reference; it writes the same shape as the Newtonsoft Write above.
        /// </summary>
        void global::Azure.Core.IUtf8JsonSerializable.Write(global::System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("createdAt");
            writer.WriteStringValue(CreatedAt, "O");
            writer.WritePropertyName("follower");
            writer.WriteObjectValue(Follower);
            writer.WritePropertyName("leader");
            writer.WriteObjectValue(Leader);
            writer.WritePropertyName("fellowshipSource");
            writer.WriteStringValue(FellowshipSource);
            writer.WritePropertyName("timestamp");
            writer.WriteBase64StringValue(Timestamp, "D");
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same matching logic as the JToken overload, over a System.Text.Json element.
        /// JsonProperty.NameEquals compares names case-sensitively, so a key spelled "CreatedAt"
        /// would not match "createdAt" and would be ignored.
        /// </summary>
        internal static Fellowship DeserializeFellowship(global::System.Text.Json.JsonElement element)
        {
            DateTimeOffset createdAt = default;
            User follower = default;
            User leader = default;
            string fellowshipSource = default;
            byte[] timestamp = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("createdAt"))
                {
                    createdAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("follower"))
                {
                    follower = User.DeserializeUser(property.Value);
                    continue;
                }
                if (property.NameEquals("leader"))
                {
                    leader = User.DeserializeUser(property.Value);
                    continue;
                }
                if (property.NameEquals("fellowshipSource"))
                {
                    fellowshipSource = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("timestamp"))
                {
                    timestamp = property.Value.GetBytesFromBase64("D");
                    continue;
                }
            }
            return new Fellowship(createdAt, follower, leader, fellowshipSource, timestamp);
        }
        /// <summary>
        /// Null models are written as JSON null and read back as null; reading otherwise loads a
        /// JObject, so a non-object token throws.
        /// </summary>
        internal class FellowshipNewtonsoftConverter : JsonConverter<Fellowship>
        {
            public override void WriteJson(JsonWriter writer, Fellowship model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override Fellowship ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, Fellowship existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                return DeserializeFellowship(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        internal class FellowshipConverter : global::System.Text.Json.Serialization.JsonConverter<Fellowship>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, Fellowship model, global::System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override Fellowship Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // The parsed document is disposed when Read returns, which works only because
                // DeserializeFellowship finishes reading RootElement first; a JsonElement must not
                // be used after its JsonDocument is disposed.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeFellowship(document.RootElement);
            }
        }
    }
}
