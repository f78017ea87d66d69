/*
 * Holds the denied and granted Facebook permission names and an optional access token.
 */
namespace Welrito.Mobile.Auth
{
    using System.Collections.Generic;

    public class FacebookPermissionsResult
    {
        public IList<string> Denied { get; set; }

        public IList<string> Granted { get; set; }

        public string? AccessToken { get; set; }
    }
}
