/*
 * Outcome of a token refresh: an error flag and message, or new identity, access and refresh
 * tokens with an expiry value.
 */
namespace Welrito.Mobile.Auth
{
    public class RefreshTokenResult
    {
        public bool IsError { get; set; }
        public string Error { get; set; }
        public string IdentityToken { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public int ExpiresIn { get; set; }
    }
}
