/*
 * Pairs a challenge with a ServerNow time for JSON exchange. Validate requires Challenge and
 * validates it fully, including its entries and their tracks. ServerNow is a plain DateTime and is
 * never checked.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ChallengeWithNow
    {
        public ChallengeWithNow ()
        {
        }

        public ChallengeWithNow (Challenge challenge, DateTime serverNow)
        {
            Challenge = challenge;
            ServerNow = serverNow;
        }

        [JsonProperty(PropertyName = "challenge")]
        public Challenge Challenge { get; set; }

        [JsonProperty(PropertyName = "serverNow")]
        public DateTime ServerNow { get; set; }

        public virtual void Validate()
        {
            if (Challenge == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Challenge");
            }
            if (Challenge != null)
            {
                Challenge.Validate();
            }
        }
    }
}
