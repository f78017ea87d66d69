/*
 * Converts ChallengeLeaderboardEntry to and from JSON for Newtonsoft.Json and System.Text.Json.
 * The converters named in the class attributes forward writes to a Write method and reads to a
 * DeserializeChallengeLeaderboardEntry overload. Each writer and reader pair handles the same six
 * property names in the same order. Only userPictureUrl is written conditionally and read with an
 * explicit null check.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(ChallengeLeaderboardEntryNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ChallengeLeaderboardEntryConverter))]
    public partial class ChallengeLeaderboardEntry : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Writes the Newtonsoft form. userId, userIdentityIdentifier, userNickname, challengeId
        /// and challengeScore are always written, and userPictureUrl only when Optional.IsDefined
        /// accepts it. Keep this method in step with the Utf8JsonWriter version further down.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("userId");
            writer.WriteStringValue(UserId);
            writer.WritePropertyName("userIdentityIdentifier");
            writer.WriteStringValue(UserIdentityIdentifier);
            writer.WritePropertyName("userNickname");
            writer.WriteStringValue(UserNickname);
            // A set picture URL is written as a string, and the else branch writes an explicit
            // null for the property.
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
            writer.WritePropertyName("challengeId");
            writer.WriteStringValue(ChallengeId);
            writer.WritePropertyName("challengeScore");
            writer.WriteNumberValue(ChallengeScore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads each property of the token by exact name, ignores unknown names and lets a
        /// repeated name overwrite the earlier value. The entry is built through the internal
        /// constructor, which lacks the null checks of the public one. A payload without
        /// userNickname therefore yields an entry whose UserNickname is null rather than throwing
        /// ArgumentNullException.
        /// </summary>
        internal static ChallengeLeaderboardEntry DeserializeChallengeLeaderboardEntry(JToken element)
        {
            Guid userId = default;
            string userIdentityIdentifier = default;
            string userNickname = default;
            Optional<string> userPictureUrl = default;
            Guid challengeId = default;
            double challengeScore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("userId"))
                {
                    userId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("userIdentityIdentifier"))
                {
                    userIdentityIdentifier = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("userNickname"))
                {
                    userNickname = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("userPictureUrl"))
                {
                    // The Null check comes first so that an explicit null reaches the Optional as
                    // null; the other string fields call GetString directly.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        userPictureUrl = null;
                        continue;
                    }
                    userPictureUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("challengeId"))
                {
                    challengeId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("challengeScore"))
                {
                    challengeScore = property.Item2.GetDouble();
                    continue;
                }
            }
            return new ChallengeLeaderboardEntry(userId, userIdentityIdentifier, userNickname, userPictureUrl.Value, challengeId, challengeScore);
        }

        /// <summary>
        /// System.Text.Json counterpart of Write above. It uses the same names, order and null
        /// handling, so both libraries give identical JSON for one entry.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("userId");
            writer.WriteStringValue(UserId);
            writer.WritePropertyName("userIdentityIdentifier");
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
            writer.WritePropertyName("challengeId");
            writer.WriteStringValue(ChallengeId);
            writer.WritePropertyName("challengeScore");
            writer.WriteNumberValue(ChallengeScore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same parse as the JToken overload, over a JsonElement, and EnumerateObject throws when
        /// the element is not an object. For example, {"challengeScore":42.5} alone gives UserId
        /// and ChallengeId as Guid.Empty, a null identifier and nickname, and ChallengeScore 42.5.
        /// </summary>
        internal static ChallengeLeaderboardEntry DeserializeChallengeLeaderboardEntry(JsonElement element)
        {
            Guid userId = default;
            string userIdentityIdentifier = default;
            string userNickname = default;
            Optional<string> userPictureUrl = default;
            Guid challengeId = default;
            double challengeScore = default;
            foreach (var property in element.EnumerateObject())
            {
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
                        userPictureUrl = null;
                        continue;
                    }
                    userPictureUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("challengeId"))
                {
                    challengeId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("challengeScore"))
                {
                    challengeScore = property.Value.GetDouble();
                    continue;
                }
            }
            return new ChallengeLeaderboardEntry(userId, userIdentityIdentifier, userNickname, userPictureUrl.Value, challengeId, challengeScore);
        }

        /// <summary>
        /// Newtonsoft converter named in the class attribute. A null model is written as a JSON
        /// null, and each read creates a new entry whatever existingValue holds.
        /// </summary>
        internal class ChallengeLeaderboardEntryNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ChallengeLeaderboardEntry>
        {
            public override void WriteJson(JsonWriter writer, ChallengeLeaderboardEntry model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                }
                else
                {
                    model.Write(writer);
                }
            }

            public override ChallengeLeaderboardEntry ReadJson(JsonReader reader, Type typeToConvert, ChallengeLeaderboardEntry existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null gives a null entry; otherwise the JSON must be an object. JObject.Load
                // does not turn a JSON null into a null entry.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                var document = JObject.Load(reader);
                return ChallengeLeaderboardEntry.DeserializeChallengeLeaderboardEntry(document);
            }
        }

        internal class ChallengeLeaderboardEntryConverter : System.Text.Json.Serialization.JsonConverter<ChallengeLeaderboardEntry>
        {
            public override void Write(Utf8JsonWriter writer, ChallengeLeaderboardEntry model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ChallengeLeaderboardEntry Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads the whole current JSON value and advances the reader. The using
                // disposes the document only after the entry has been built from its root element.
                using var document = JsonDocument.ParseValue(ref reader);
                return ChallengeLeaderboardEntry.DeserializeChallengeLeaderboardEntry(document.RootElement);
            }
        }
    }
}
