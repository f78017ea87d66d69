/*
 * Builds an Auth0 OIDC client for Android from the app's Auth0 settings, using the domain, client
 * id and redirect URI from those settings and the scope from a shared constant.
 */
using Welrito.Mobile.Common;

using Auth0.OidcClient;

namespace Welrito.Mobile.Droid.Auth
{
    public static class Auth0ClientUtil
    {
        public static Auth0Client CreateClient()
        {
            var auth0Settings = App.Settings.Auth0Settings;

            var domain = auth0Settings.Domain;
            var clientId = auth0Settings.ClientId;

            // A new client is created on every call and nothing is cached, so callers that need
            // one shared client must keep the returned instance.
            return new Auth0Client(new Auth0ClientOptions
                                   {
                                       Domain      = domain,
                                       ClientId    = clientId,
                                       Scope       = Auth0Config.AuthenticationScope,
                                       RedirectUri = auth0Settings.RedirectUri
                                   });
        }
    }
}
