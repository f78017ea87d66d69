/*
 * Holds a JWT string together with the time it expires.
 */
using System;

namespace Welrito.Mobile.Auth.Apple
{
    public class AppleAuthToken
    {
        public DateTime JwtExpiration { get; set; }
        public string Jwt { get; set; }
    }
}
