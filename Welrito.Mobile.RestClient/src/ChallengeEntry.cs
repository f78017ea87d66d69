/*
 * Links one numbered entry of a challenge to the GeneralTrack it plays, with an optional premium
 * override, for JSON exchange. Validate requires GeneralTrack and Timestamp, then validates the
 * track.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ChallengeEntry
    {
        public ChallengeEntry ()
        {
        }

        /// <summary>
        /// IsPremiumOverride is nullable and defaults to null, giving an unset state distinct from
        /// true or false.
        /// </summary>
        public ChallengeEntry (Guid id, GeneralTrack generalTrack, int entryNumber, byte[] timestamp, bool? isPremiumOverride = default)
        {
            Id = id;
            GeneralTrack = generalTrack;
            EntryNumber = entryNumber;
            Timestamp = timestamp;
            IsPremiumOverride = isPremiumOverride;
        }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "generalTrack")]
        public GeneralTrack GeneralTrack { get; set; }

        /// <summary>
        /// Not checked for range or uniqueness, either here or when Challenge.Validate walks its
        /// entries.
        /// </summary>
        [JsonProperty(PropertyName = "entryNumber")]
        public int EntryNumber { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "isPremiumOverride")]
        public bool? IsPremiumOverride { get; set; }

        public virtual void Validate()
        {
            if (GeneralTrack == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "GeneralTrack");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (GeneralTrack != null)
            {
                GeneralTrack.Validate();
            }
        }
    }
}
