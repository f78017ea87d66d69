/*
 * Adds an optional rank to a ChallengeWithNow. A null Rank passes Validate, while a null
 * ChallengeWithNow throws, and a present one is validated down through its challenge.
 */
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ChallengeWithRankInfo
    {
        public ChallengeWithRankInfo ()
        {
        }

        public ChallengeWithRankInfo (ChallengeWithNow challengeWithNow, int? rank = default)
        {
            ChallengeWithNow = challengeWithNow;
            Rank = rank;
        }

        [JsonProperty(PropertyName = "challengeWithNow")]
        public ChallengeWithNow ChallengeWithNow { get; set; }

        /// <summary>
        /// Nullable, so an absent rank stays distinct from rank 0; no range is enforced.
        /// </summary>
        [JsonProperty(PropertyName = "rank")]
        public int? Rank { get; set; }

        public virtual void Validate()
        {
            if (ChallengeWithNow == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ChallengeWithNow");
            }
            if (ChallengeWithNow != null)
            {
                ChallengeWithNow.Validate();
            }
        }
    }
}
