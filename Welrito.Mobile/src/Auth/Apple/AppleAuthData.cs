/*
 * JSON payload with snake_case names carrying newsletter status and a flag for requesting
 * newsletter and terms consent.
 */
using Newtonsoft.Json;

namespace Welrito.Mobile.Auth.Apple
{
    public class AppleAuthData
    {
        [JsonProperty("has_newsletter")] public bool HasNewsletter { get; set; }

        [JsonProperty("request_newsletter_and_terms")]
        public bool RequestNewsletterAndTerms { get; set; }
    }
}
