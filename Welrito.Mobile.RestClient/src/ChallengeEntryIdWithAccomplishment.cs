/*
 * Pairs a challenge entry id with a personal highscore and an optional accomplishment for JSON
 * exchange.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ChallengeEntryIdWithAccomplishment
    {
        public ChallengeEntryIdWithAccomplishment ()
        {
        }

        public ChallengeEntryIdWithAccomplishment (Guid challengeEntryId, double personalHighscore, Accomplishment accomplishment = default)
        {
            ChallengeEntryId = challengeEntryId;
            Accomplishment = accomplishment;
            PersonalHighscore = personalHighscore;
        }

        [JsonProperty(PropertyName = "challengeEntryId")]
        public Guid ChallengeEntryId { get; set; }

        [JsonProperty(PropertyName = "accomplishment")]
        public Accomplishment Accomplishment { get; set; }

        [JsonProperty(PropertyName = "personalHighscore")]
        public double PersonalHighscore { get; set; }

        /// <summary>
        /// No member is required: a null Accomplishment passes. A present one is validated and can
        /// still throw for its own null fields.
        /// </summary>
        public virtual void Validate()
        {
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
