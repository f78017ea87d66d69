/*
 * Holds a challenge entry id, its optional rank and the number of participants, and builds one
 * from a JToken or a JsonElement. Both deserialize overloads scan the object's properties by name
 * and pass the collected values to the internal constructor. On the way, Optional.ToNullable turns
 * the rank into an int?.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ChallengeEntryRankInfo
    {
        /// <summary>
        /// RankInEntry stays null when the model is built through this constructor.
        /// </summary>
        public ChallengeEntryRankInfo(Guid challengeEntryId, int numberOfParticipants)
        {
            ChallengeEntryId = challengeEntryId;
            NumberOfParticipants = numberOfParticipants;
        }

        internal ChallengeEntryRankInfo(Guid challengeEntryId, int? rankInEntry, int numberOfParticipants)
        {
            ChallengeEntryId = challengeEntryId;
            RankInEntry = rankInEntry;
            NumberOfParticipants = numberOfParticipants;
        }

        public Guid ChallengeEntryId { get; set; }
        public int? RankInEntry { get; set; }
        public int NumberOfParticipants { get; set; }

        /// <summary>
        /// An absent challengeEntryId or numberOfParticipants stays Guid.Empty or 0, while an
        /// explicit null rank is kept as null. Unknown names are skipped, and a repeated name keeps
        /// its last value.
        /// </summary>
        internal static ChallengeEntryRankInfo DeserializeChallengeEntryRankInfo(JToken element)
        {
            Guid challengeEntryId = default;
            Optional<int?> rankInEntry = default;
            int numberOfParticipants = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeEntryId"))
                {
                    challengeEntryId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("rankInEntry"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        rankInEntry = null;
                    }
                    else
                    {
                        rankInEntry = property.Item2.GetInt32();
                    }
                    continue;
                }
                if (property.NameEquals("numberOfParticipants"))
                {
                    numberOfParticipants = property.Item2.GetInt32();
                    continue;
                }
            }
            return new ChallengeEntryRankInfo(challengeEntryId, Optional.ToNullable(rankInEntry), numberOfParticipants);
        }

        /// <summary>
        /// Same mapping over a JsonElement; EnumerateObject throws InvalidOperationException if the
        /// element is not an object.
        /// </summary>
        internal static ChallengeEntryRankInfo DeserializeChallengeEntryRankInfo(JsonElement element)
        {
            Guid challengeEntryId = default;
            Optional<int?> rankInEntry = default;
            int numberOfParticipants = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeEntryId"))
                {
                    challengeEntryId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("rankInEntry"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        rankInEntry = null;
                    }
                    else
                    {
                        // GetInt32 throws FormatException for a number that is not a whole Int32,
                        // so values like 2.5 or 3000000000 fail rather than being rounded or
                        // truncated.
                        rankInEntry = property.Value.GetInt32();
                    }
                    continue;
                }
                if (property.NameEquals("numberOfParticipants"))
                {
                    // The same rule applies to numberOfParticipants, and negative counts are
                    // accepted as read.
                    numberOfParticipants = property.Value.GetInt32();
                    continue;
                }
            }
            // All values are collected before the constructor runs, so the order of properties in
            // the input does not matter.
            return new ChallengeEntryRankInfo(challengeEntryId, Optional.ToNullable(rankInEntry), numberOfParticipants);
        }
    }
}
