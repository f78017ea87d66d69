using System.Text.Json.Serialization;
using Newtonsoft.Json;
using System;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> Result of an anonymous authentication. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(AnonymousAuthResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(AnonymousAuthResultConverter))]
    public partial class AnonymousAuthResult
    {
        /// <summary> Initializes a new instance of <see cref="AnonymousAuthResult"/>. </summary>
        /// <param name="anonymousRefreshToken"> The anonymous refresh token. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="anonymousRefreshToken"/> is null. </exception>
        public AnonymousAuthResult(string anonymousRefreshToken)
        {
            // Only the public constructor enforces a non-null refresh token; the setter and the
            // internal constructor accept null.
            if (anonymousRefreshToken == null)
            {
                throw new System.ArgumentNullException(nameof(anonymousRefreshToken));
            }

            AnonymousRefreshToken = anonymousRefreshToken;
        }

        /// <summary> Initializes a new instance of <see cref="AnonymousAuthResult"/>. </summary>
        /// <param name="configurationAndUser"> The configuration and user. This property can be null. </param>
        /// <param name="jwt"> The JWT. This property can be null. </param>
        /// <param name="jwtExpiration"> The JWT expiration. This property can be null. </param>
        /// <param name="anonymousRefreshToken"> The anonymous refresh token. </param>
        internal AnonymousAuthResult(ConfigurationAndUserResponse configurationAndUser, string jwt, DateTimeOffset? jwtExpiration, string anonymousRefreshToken)
        {
            ConfigurationAndUser = configurationAndUser;
            Jwt = jwt;
            JwtExpiration = jwtExpiration;
            AnonymousRefreshToken = anonymousRefreshToken;
        }

        /// <summary> The configuration and user. This property can be null. </summary>
        public ConfigurationAndUserResponse ConfigurationAndUser { get; set; }
        /// <summary> The JWT. This property can be null. </summary>
        public string Jwt { get; set; }
        /// <summary> The JWT expiration. This property can be null. </summary>
        public DateTimeOffset? JwtExpiration { get; set; }
        /// <summary> The anonymous refresh token. </summary>
        public string AnonymousRefreshToken { get; set; }
    }
}
