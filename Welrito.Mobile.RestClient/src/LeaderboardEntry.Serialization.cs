/*
 * Converts LeaderboardEntry to and from JSON twice, once for Newtonsoft.Json and once for
 * System.Text.Json, and each writer and reader pair uses the same six camel-case property names.
 * The two nested converters connect these to each library. The Newtonsoft one goes through
 * Write(JsonWriter) and the JToken reader, and the System.Text.Json one goes through
 * WriteObjectValue and the JsonElement reader. The readers build the entry with the internal
 * six-argument constructor, which skips the public constructor's null checks, so partial JSON
 * still yields an object. A renamed property must be changed in all four methods to keep the two
 * formats in step.
 */
using System;
using System.Text.Json;
using Azure.Core;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class LeaderboardEntry
    {
        /// <summary>
        /// Produces the same shape as the Utf8JsonWriter version below, calling the
        /// System.Text.Json method names on Newtonsoft's JsonWriter.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("entityId");
            writer.WriteStringValue(EntityId);
            writer.WritePropertyName("userId");
            writer.WriteStringValue(UserId);
            writer.WritePropertyName("userIdentityIdentifier");
            writer.WriteStringValue(UserIdentityIdentifier);
            writer.WritePropertyName("userNickname");
            writer.WriteStringValue(UserNickname);
            // Only userPictureUrl may be left out, and when it is present but null, an explicit
            // JSON null is written.
            if (Optional.IsDefined(UserPictureUrl))
            {
                if (UserPictureUrl != null)
                {
                    writer.WritePropertyName("userPictureUrl");
                    writer.WriteStringValue(UserPictureUrl);
                }
                else
                {
                    writer.WriteNull("userPictureUrl");
                }
            }
            writer.WritePropertyName("highestOverallScore");
            writer.WriteNumberValue(HighestOverallScore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a JToken object one property at a time. Unlisted names are skipped, a repeated
        /// name keeps its last value, and a missing name leaves the local at its default
        /// (Guid.Empty, null or 0).
        /// </summary>
        internal static LeaderboardEntry DeserializeLeaderboardEntry(Newtonsoft.Json.Linq.JToken element)
        {
            Guid entityId = default;
            Guid userId = default;
            string userIdentityIdentifier = default;
            string userNickname = default;
            Optional<string> userPictureUrl = default;
            double highestOverallScore = default;
            foreach (var property in Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.EnumerateObject(element))
            {
                if (Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "entityId"))
                {
                    entityId = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                    continue;
                }
                if (Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "userId"))
                {
                    userId = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                    continue;
                }
                if (Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "userIdentityIdentifier"))
                {
                    userIdentityIdentifier = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    continue;
                }
                if (Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "userNickname"))
                {
                    userNickname = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    continue;
                }
                if (Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "userPictureUrl"))
                {
                    // A null token is caught before GetString and stored as a null string.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        userPictureUrl = (string)null;
                        continue;
                    }
                    userPictureUrl = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    continue;
                }
                if (Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "highestOverallScore"))
                {
                    highestOverallScore = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetDouble(property.Item2);
                    continue;
                }
            }
            // Uses the internal constructor, so absent required fields don't throw here. For
            // example, JSON holding only entityId gives an entry with a null nickname and a score
            // of 0.
            return new LeaderboardEntry(entityId, userId, userIdentityIdentifier, userNickname, userPictureUrl.Value, highestOverallScore);
        }

        /// <summary>
        /// System.Text.Json counterpart of Write(JsonWriter), reached through
        /// IUtf8JsonSerializable. Guids are written as strings in the hyphenated 8-4-4-4-12 form.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("entityId");
            writer.WriteStringValue(EntityId);
            writer.WritePropertyName("userId");
            writer.WriteStringValue(UserId);
            writer.WritePropertyName("userIdentityIdentifier");
            // A null identity identifier or nickname is written as a JSON null, not skipped,
            // because WriteStringValue(string) emits null for a null argument.
            writer.WriteStringValue(UserIdentityIdentifier);
            writer.WritePropertyName("userNickname");
            writer.WriteStringValue(UserNickname);
            if (Optional.IsDefined(UserPictureUrl))
            {
                if (UserPictureUrl != null)
                {
                    writer.WritePropertyName("userPictureUrl");
                    writer.WriteStringValue(UserPictureUrl);
                }
                else
                {
                    writer.WriteNull("userPictureUrl");
                }
            }
            writer.WritePropertyName("highestOverallScore");
            // Utf8JsonWriter rejects NaN and infinities with an ArgumentException, so such a score
            // can't be serialized through this path.
            writer.WriteNumberValue(HighestOverallScore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same logic as the JToken overload, but over a JsonElement. NameEquals compares
        /// ordinally, so a property named "EntityId" would not match and would be ignored.
        /// </summary>
        internal static LeaderboardEntry DeserializeLeaderboardEntry(JsonElement element)
        {
            Guid entityId = default;
            Guid userId = default;
            string userIdentityIdentifier = default;
            string userNickname = default;
            Optional<string> userPictureUrl = default;
            double highestOverallScore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("entityId"))
                {
                    // GetGuid throws when the value is not a string or not a parsable Guid, which
                    // aborts reading the whole entry.
                    entityId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("userId"))
                {
                    userId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("userIdentityIdentifier"))
                {
                    userIdentityIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("userNickname"))
                {
                    userNickname = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("userPictureUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        userPictureUrl = (string)null;
                        continue;
                    }
                    userPictureUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("highestOverallScore"))
                {
                    // GetDouble throws if the value is not a JSON number, for example a score sent
                    // as the string "12.5".
                    highestOverallScore = property.Value.GetDouble();
                    continue;
                }
            }
            return new LeaderboardEntry(entityId, userId, userIdentityIdentifier, userNickname, userPictureUrl.Value, highestOverallScore);
        }

        internal class LeaderboardEntryNewtonsoftConverter : Newtonsoft.Json.JsonConverter<LeaderboardEntry>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, LeaderboardEntry model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null here, because Write is an instance method and
                // can't be called on null.
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override LeaderboardEntry ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, LeaderboardEntry existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A null token maps back to a null entry. Any other token is loaded as a JObject,
                // which fails unless the reader is at the start of an object.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                return DeserializeLeaderboardEntry(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class LeaderboardEntryConverter : System.Text.Json.Serialization.JsonConverter<LeaderboardEntry>
        {
            public override void Write(Utf8JsonWriter writer, LeaderboardEntry model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override LeaderboardEntry Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one JSON value and moves the reader past it, as a
                // converter must. The document is disposed on return, which is fine because the
                // Guids, strings and double are copied out of RootElement before then.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeLeaderboardEntry(document.RootElement);
            }
        }
    }
}
