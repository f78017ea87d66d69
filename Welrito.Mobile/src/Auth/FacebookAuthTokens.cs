/*
 * Holds a Facebook access token alongside the service JWT and its expiry.
 */
namespace Welrito.Mobile.Auth
{
    using System;

    public class FacebookAuthTokens
    {
        public string FacebookAccessToken { get; set; }

        public DateTime JwtExpiration { get; set; }

        public string Jwt { get; set; }
    }
}
