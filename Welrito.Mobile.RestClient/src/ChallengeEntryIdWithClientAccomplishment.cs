/*
 * Holds a challenge entry id, a personal high score and an optional ClientAccomplishment, and
 * builds one from a JToken or a JsonElement. Both deserialize overloads scan the properties by
 * name. They pass a non-null accomplishment to
 * ClientAccomplishment.DeserializeClientAccomplishment with the same token kind, then give all
 * three values to the internal constructor.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ChallengeEntryIdWithClientAccomplishment
    {
        /// <summary>
        /// The public constructor takes only the two required values; Accomplishment stays null
        /// until it is set.
        /// </summary>
        public ChallengeEntryIdWithClientAccomplishment(Guid challengeEntryId, double personalHighscore)
        {
            ChallengeEntryId = challengeEntryId;
            PersonalHighscore = personalHighscore;
        }

        internal ChallengeEntryIdWithClientAccomplishment(Guid challengeEntryId, ClientAccomplishment accomplishment, double personalHighscore)
        {
            ChallengeEntryId = challengeEntryId;
            Accomplishment = accomplishment;
            PersonalHighscore = personalHighscore;
        }

        public Guid ChallengeEntryId { get; set; }
        public ClientAccomplishment Accomplishment { get; set; }
        public double PersonalHighscore { get; set; }

        /// <summary>
        /// A missing challengeEntryId or personalHighscore is not reported; they stay Guid.Empty
        /// and 0. For example, {"personalHighscore":5} gives an empty id and a score of 5. Unknown
        /// names are skipped, and a repeated name keeps its last value.
        /// </summary>
        internal static ChallengeEntryIdWithClientAccomplishment DeserializeChallengeEntryIdWithClientAccomplishment(JToken element)
        {
            Guid challengeEntryId = default;
            Optional<ClientAccomplishment> accomplishment = default;
            double personalHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeEntryId"))
                {
                    challengeEntryId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("accomplishment"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        // An explicit JSON null is kept as null and is not passed to the nested
                        // deserializer.
                        accomplishment = null;
                    }
                    else
                    {
                        accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Item2);
                    }
                    continue;
                }
                if (property.NameEquals("personalHighscore"))
                {
                    personalHighscore = property.Item2.GetDouble();
                    continue;
                }
            }
            return new ChallengeEntryIdWithClientAccomplishment(challengeEntryId, accomplishment.Value, personalHighscore);
        }

        /// <summary>
        /// JsonElement counterpart of the overload above, with the same defaults.
        /// </summary>
        internal static ChallengeEntryIdWithClientAccomplishment DeserializeChallengeEntryIdWithClientAccomplishment(JsonElement element)
        {
            Guid challengeEntryId = default;
            Optional<ClientAccomplishment> accomplishment = default;
            double personalHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeEntryId"))
                {
                    // GetGuid throws InvalidOperationException when the value is not a string, and
                    // FormatException when the string is not a GUID.
                    challengeEntryId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("accomplishment"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        accomplishment = null;
                    }
                    else
                    {
                        accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Value);
                    }
                    continue;
                }
                if (property.NameEquals("personalHighscore"))
                {
                    // GetDouble throws InvalidOperationException when the value is not a JSON
                    // number.
                    personalHighscore = property.Value.GetDouble();
                    continue;
                }
            }
            return new ChallengeEntryIdWithClientAccomplishment(challengeEntryId, accomplishment.Value, personalHighscore);
        }
    }
}
