using System;

namespace Welrito.Mobile.Auth
{
    /// <summary>
    /// JWT of a guest account, renewed with its refresh token.
    /// </summary>
    public class AnonymousAuthToken
    {
        public DateTime JwtExpiration { get; set; }
        public string Jwt { get; set; }
        public string AnonymousRefreshToken { get; set; }
    }
}
