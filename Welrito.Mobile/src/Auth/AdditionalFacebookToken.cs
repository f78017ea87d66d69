/*
 * Carries one nullable Facebook access token string, settable after construction.
 */
namespace Welrito.Mobile.Auth
{
    public class AdditionalFacebookToken
    {
        public string? FacebookAccessToken { get; set; }
    }
}
