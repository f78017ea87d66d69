/*
 * Carries a Facebook profile with flags for an existing account, the newsletter choice, and
 * whether to ask for email or for newsletter and terms.
 */
namespace Welrito.Mobile.Auth
{
    using Welrito.Mobile.RestClient.Proxy.Models;

    public class FacebookAuthData
    {
        public FacebookUserInfo FacebookData { get; set; }

        public string? CustomEmail { get; set; }

        public bool UserExists { get; set; }

        public string? FacebookAccessToken { get; set; }

        public bool HasNewsletter { get; set; }

        public bool RequestEmail { get; set; }

        public bool RequestNewsletterAndTerms { get; set; }
    }
}
