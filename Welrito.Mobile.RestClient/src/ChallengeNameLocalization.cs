/*
 * Carries one localized challenge name, keyed by an ISO 639 code string, for JSON exchange.
 * Challenge.Validate calls Validate here for each non-null entry of its list, and this throws for
 * the first null among Iso639Key, LocalizedName and Timestamp.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ChallengeNameLocalization
    {
        public ChallengeNameLocalization ()
        {
        }

        /// <summary>
        /// ChallengeId is a value-type Guid, so an absent key yields Guid.Empty rather than a null
        /// that Validate could reject.
        /// </summary>
        public ChallengeNameLocalization (Guid id, Guid challengeId, string iso639Key, string localizedName, byte[] timestamp)
        {
            Id = id;
            ChallengeId = challengeId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
        }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "challengeId")]
        public Guid ChallengeId { get; set; }

        [JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        [JsonProperty(PropertyName = "localizedName")]
        public string LocalizedName { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        public virtual void Validate()
        {
            if (Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (LocalizedName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LocalizedName");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
