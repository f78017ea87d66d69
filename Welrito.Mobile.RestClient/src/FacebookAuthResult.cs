/*
 * A mutable model of four nullable, settable properties: configuration-and-user data, a JWT
 * string, its expiry and an error object. The attributes hand all JSON work for both libraries to
 * the nested converters in its serialization partial.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json.Serialization;
    using Azure;
    using Azure.Core;
    using global::Newtonsoft.Json;
    using Welrito.Mobile.RestClient.Internal;

    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookAuthResultConverter))]
    [global::Newtonsoft.Json.JsonConverter(typeof(FacebookAuthResultNewtonsoftConverter))]
    public partial class FacebookAuthResult
    {
        /// <summary>
        /// Leaves every property null, for callers who build a result by hand.
        /// </summary>
        public FacebookAuthResult()
        {
        }

        /// <summary>
        /// Used by both DeserializeFacebookAuthResult overloads to set all four properties in one
        /// call.
        /// </summary>
        internal FacebookAuthResult(ConfigurationAndUserResponse configurationAndUser, string jwt, DateTimeOffset? jwtExpiration, FacebookAuthError error)
        {
            ConfigurationAndUser = configurationAndUser;
            Jwt = jwt;
            JwtExpiration = jwtExpiration;
            Error = error;
        }

        public ConfigurationAndUserResponse ConfigurationAndUser { get; set; }

        public string Jwt { get; set; }

        public DateTimeOffset? JwtExpiration { get; set; }

        public FacebookAuthError Error { get; set; }
    }
}
