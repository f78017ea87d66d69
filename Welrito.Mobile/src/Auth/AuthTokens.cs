/*
 * An access token, the time it expires and a refresh token.
 */
using System;

namespace Welrito.Mobile.Auth
{
    public class AuthTokens
    {
        public string RefreshToken { get; set; }
        public DateTime AccessTokenExpiration { get; set; }
        public string AccessToken { get; set; }
    }
}
