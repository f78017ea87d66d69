using System;

namespace Welrito.Mobile.Auth
{
    /// <summary>
    /// JWT of an e-mail code sign-in, renewed with its refresh token.
    /// </summary>
    public class PasswordlessAuthToken
    {
        public DateTime JwtExpiration { get; set; }
        public string Jwt { get; set; }
        public string PasswordlessRefreshToken { get; set; }
    }
}
