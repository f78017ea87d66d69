/*
 * Wraps an OIDC AuthorizeState as IAuthInfo and exposes its start URL, read from the wrapped state
 * on each access.
 */
using IdentityModel.OidcClient;

using Welrito.Common;
using Welrito.Mobile.Auth;

namespace Welrito.Mobile.Droid.Auth
{
    public class AuthInfoDroid : IAuthInfo
    {
        public AuthInfoDroid(AuthorizeState authState)
        {
            AuthState = authState.CheckNonNull(nameof(authState));
        }

        public AuthorizeState AuthState { get; }

        public string StartUrl => AuthState.StartUrl;
    }
}
