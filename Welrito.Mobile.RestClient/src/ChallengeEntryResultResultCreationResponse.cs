/*
 * Wraps a ChallengeEntryResult together with a NewHighscore flag. Validate requires Result and
 * then validates it, and through it the entry, the user and any accomplishment.
 */
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ChallengeEntryResultResultCreationResponse
    {
        public ChallengeEntryResultResultCreationResponse ()
        {
        }

        public ChallengeEntryResultResultCreationResponse (ChallengeEntryResult result, bool newHighscore)
        {
            Result = result;
            NewHighscore = newHighscore;
        }

        [JsonProperty(PropertyName = "result")]
        public ChallengeEntryResult Result { get; set; }

        /// <summary>
        /// Plain bool, so a missing key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "newHighscore")]
        public bool NewHighscore { get; set; }

        public virtual void Validate()
        {
            if (Result == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Result");
            }
            if (Result != null)
            {
                Result.Validate();
            }
        }
    }
}
