/*
 * Builds a Bearer authorization header for REST client calls from the stored identity, taking the
 * first token present in a fixed priority order.
 */
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Rest;

namespace Welrito.Mobile.Auth
{
    public class AuthTokenProvider : ITokenProvider
    {
        private readonly IAuthManager _authManager;
        public AuthTokenProvider(IAuthManager authManager)
        {
            _authManager = authManager;
        }

        public async Task<AuthenticationHeaderValue> GetAuthenticationHeaderAsync(System.Threading.CancellationToken cancellationToken)
        {

            var identityInfo = await _authManager.GetIdentityInfoAsync(cancellationToken);
            // Without identity info no header is produced; the call fails instead.
            if (identityInfo == null)
            {
                throw new Exception("no identity info found");
            }

            string authToken;
            // Priority: Facebook JWT, then Apple JWT, then access token, then anonymous JWT; e.g.
            // an identity holding both Apple and anonymous tokens sends the Apple one.
            if (identityInfo.FacebookAuthTokens != null)
            {
                authToken = identityInfo.FacebookAuthTokens.Jwt;
            }
            else if (identityInfo.AppleAuthToken != null)
            {
                authToken = identityInfo.AppleAuthToken.Jwt;
            }
            else if (identityInfo.AuthTokens != null)
            {
                authToken = identityInfo.AuthTokens.AccessToken;
            }
            else if (identityInfo.AnonymousAuthToken != null)
            {
                authToken = identityInfo.AnonymousAuthToken.Jwt;
            }
            else
            {
                // Reached only when the identity holds none of the four token objects.
                throw new Exception("Token not found. This should never happen, because it should already by handled in AuthManagerBase");
            }

            return new AuthenticationHeaderValue("Bearer", authToken);
        }
    }
}
