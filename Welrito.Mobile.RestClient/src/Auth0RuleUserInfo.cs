namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Dto that is used by an Auth0 Auth0-Rule, when a user signs in. The DTO should only
    /// contain information that could not be retrieved otherwise (e.g. user-metadata)
    /// and that is needed, before welrito.NET is able to use the Id_Token that is sent to welrito.NET, afterwards.
    /// </summary>
    public class Auth0RuleUserInfo
    {
        /// <summary>
        /// Initializes a new instance of the Auth0RuleUserInfo class.
        /// </summary>
        public Auth0RuleUserInfo() { }

        /// <summary>
        /// Initializes a new instance of the Auth0RuleUserInfo class.
        /// </summary>
        /// <param name="email">Gets or sets the email-Address of the user</param>
        /// <param name="hasNewsletter">Gets or sets whether the user has already sent
        /// a newsletter- registration-request</param>
        public Auth0RuleUserInfo(string email = default(string), bool? hasNewsletter = default(bool?))
        {
            // No check is made here; a null email is stored as is and serialized under "email".
            // Auth0RuleUserInfo has no Validate method, so nothing on this type ever rejects
            // missing fields.
            Email = email;
            // Null means the flag was not supplied, which is distinct from false; JSON output
            // keeps that difference under "hasNewsletter".
            HasNewsletter = hasNewsletter;
        }

        /// <summary>
        /// Gets or sets the email-Address of the user
        /// </summary>
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets whether the user has already sent a newsletter- registration-request
        /// </summary>
        [JsonProperty(PropertyName = "hasNewsletter")]
        public bool? HasNewsletter { get; set; }
    }
}
