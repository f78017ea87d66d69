/*
 * Runs Facebook calls through the auth manager's delegation client, and each public method first
 * resolves a Facebook access token. The token comes from the identity info the auth manager
 * returns or, when that has none, from a separately persisted additional token. Any non-null
 * delegation error becomes a FacebookDelegationErrorException. The permission methods check the
 * user_friends permission and drop a persisted token that was rejected as expired or invalid. When
 * no token exists at all, they prompt a Facebook login, persist the resulting token and update the
 * user's Facebook id on the server.
 */
using Azure;
using NLog;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.FacebookApi
{
    public class FacebookManager : IFacebookManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IAuthManager _authManager;
        /// <summary>
        /// Source of the fallback token, which the methods here fetch, persist and remove.
        /// </summary>
        private readonly IAdditionalFacebookTokenHandler _additionalFacebookTokenHandler;

        public FacebookManager(IAuthManager authManager, IAdditionalFacebookTokenHandler additionalFacebookTokenHandler)
        {
            _authManager = authManager;
            _additionalFacebookTokenHandler = additionalFacebookTokenHandler;
        }

        /// <summary>
        /// Needs an existing token: when neither the identity info nor the persisted fallback has
        /// one, it throws FacebookTokenNotFoundException instead of prompting a login.
        /// </summary>
        public async Task<string> GetMyFacebookNameAsync(CancellationToken cancellationToken)
        {
            var identityInfo = await _authManager.GetIdentityInfoAsync(cancellationToken).ConfigureAwait(false);

            string accessToken;
            if (identityInfo.FacebookAuthTokens != null)
            {
                accessToken = identityInfo.FacebookAuthTokens.FacebookAccessToken;
            }
            else
            {
                // sometimes auth0 doesn't return us the token so we use the additional one we got from facebook
                var additionalFacebookToken = await _additionalFacebookTokenHandler
                    .FetchAsync(cancellationToken)
                    .ConfigureAwait(false);
                if (additionalFacebookToken == null)
                {
                    throw new FacebookTokenNotFoundException();
                }
                accessToken = additionalFacebookToken.FacebookAccessToken;
            }

            // The resolved access token is passed as an argument to the delegated call.
            StringFacebookDelegationResult result = await _authManager.ExecuteUsingUnauthenticatedHttpClient((client) =>
                    client.GetMyFacebookNameAsync(accessToken, cancellationToken))
                .ConfigureAwait(false);
            // A delegation error wins over any result and is thrown, so callers never see a
            // partial result.
            if (result.Error != null)
            {
                throw new FacebookDelegationErrorException(result.Error);
            }

            return result.Result;
        }
        
        /// <summary>
        /// Uses the same token resolution and error handling as GetMyFacebookNameAsync and returns
        /// the delegated friends list as is.
        /// </summary>
        public async Task<IEnumerable<FacebookFriend>> GetFacebookFriendsAsync(CancellationToken cancellationToken)
        {
            var identityInfo = await _authManager.GetIdentityInfoAsync(cancellationToken).ConfigureAwait(false);

            string accessToken;
            if (identityInfo.FacebookAuthTokens != null)
            {
                accessToken = identityInfo.FacebookAuthTokens.FacebookAccessToken;
            }
            else
            {
                // sometimes auth0 doesn't return us the token so we use the additional one we got from facebook
                var additionalFacebookToken = await _additionalFacebookTokenHandler
                    .FetchAsync(cancellationToken)
                    .ConfigureAwait(false);
                if (additionalFacebookToken == null)
                {
                    throw new FacebookTokenNotFoundException();
                }
                accessToken = additionalFacebookToken.FacebookAccessToken;
            }

            FacebookFriendIEnumerableFacebookDelegationResult result = await _authManager.ExecuteUsingUnauthenticatedHttpClient((client) =>
                client.GetMyFacebookFriendsAsync(accessToken, cancellationToken))
                .ConfigureAwait(false);
            if (result.Error != null)
            {
                throw new FacebookDelegationErrorException(result.Error);
            }

            return result.Result;
        }

        /// <summary>
        /// Returns true when user_friends still has to be requested: there is no token at all, the
        /// permission is absent from the token's list, or the token is rejected as expired or
        /// invalid. Other delegation errors propagate.
        /// </summary>
        public async Task<bool> IsUserFriendsPermissionRequestRequiredAsync(CancellationToken cancellationToken)
        {
            var identityInfo = await _authManager.GetIdentityInfoAsync(cancellationToken).ConfigureAwait(false);

            string accessToken;
            if (identityInfo.FacebookAuthTokens != null)
            {
                accessToken = identityInfo.FacebookAuthTokens.FacebookAccessToken;
            }
            else
            {
                var additionalFacebookToken = await _additionalFacebookTokenHandler.FetchAsync(cancellationToken).ConfigureAwait(false);
                if (additionalFacebookToken != null)
                {
                    accessToken = additionalFacebookToken.FacebookAccessToken;
                }
                else
                {
                    accessToken = null;
                }
            }

            // Without any token nothing can be checked, so a request is reported as required.
            if (accessToken == null)
            {
                return true;
            }

            try
            {
                // An entry that is present counts as not needing a request whatever its status,
                // including one that was not granted.
                var permission = await GetUserFriendsPermissionAsync(accessToken, cancellationToken).ConfigureAwait(false);
                return permission == null; // if null, permission is required
            }
            catch (FacebookDelegationErrorException ex)
            {
                if (ex.TokenExpiredOrInvalid)
                {
                    // token expired, remove it so that we don't use it in the future again
                    // and return true. we don't want to do that request to facebook every
                    // single time and get an exception that the token is invalid or expired
                    await _additionalFacebookTokenHandler
                        .RemovePersistedAdditionalFacebookTokenAsync(cancellationToken)
                        .ConfigureAwait(false);
                    return true;
                }
                // Other delegation errors are rethrown with their original stack.
                throw;
            }
        }

        /// <summary>
        /// Returns true when user_friends is granted and false when it is present with another
        /// status. It returns null when a login or permission prompt yields nothing or the
        /// permission still cannot be found afterwards.
        /// </summary>
        public async Task<bool?> RequestUserFriendsPermissionAsync(CancellationToken cancellationToken)
        {
            var identityInfo = await _authManager.GetIdentityInfoAsync(cancellationToken).ConfigureAwait(false);

            string accessToken;
            if (identityInfo.FacebookAuthTokens != null)
            {
                accessToken = identityInfo.FacebookAuthTokens.FacebookAccessToken;
            }
            else
            {
                var additionalFacebookToken = await _additionalFacebookTokenHandler.FetchAsync(cancellationToken).ConfigureAwait(false);
                if (additionalFacebookToken != null)
                {
                    accessToken = additionalFacebookToken.FacebookAccessToken;
                }
                else
                {
                    // there is no token so the user has not logged in with facebook,
                    // we need to show him the login again 
                    var permissionsResult = await _authManager
                        .RequestFacebookPermissionsAsync(new[] { "user_friends" }, cancellationToken)
                        .ConfigureAwait(false);
                    // A null prompt result ends the flow with null before anything is persisted.
                    if (permissionsResult == null)
                    {
                        return null;
                    }

                    accessToken = permissionsResult.AccessToken;

                    // persist additional facebook token since we seem to need it
                    try
                    {
                        await _additionalFacebookTokenHandler
                            .PersistAsync(new AdditionalFacebookToken { FacebookAccessToken = permissionsResult.AccessToken }, cancellationToken)
                            .ConfigureAwait(false);
                    }
                    catch (OperationCanceledException ex)
                    {
                        // A cancelled persist is only logged, and the fresh token is still used
                        // for the rest of this call.
                        Logger.Warn(ex, "the user {0} has cancelled the operation so we are continuing without showing error", App.User?.Id);
                    }

                    // The update passes default(CancellationToken), so the caller's token cannot
                    // cancel it. A null App.User surfaces here as an exception that the catch
                    // below logs.
                    try
                    {
                        // update facebook id for a user in the database since we now have the user's 
                        // facebook id. this read is called so that we can call friends api endpoint
                        // which returns the list of friends
                        await App.SetUserAsync(await _authManager.GetFromServiceAsync<User>(
                            client => client.UpdateFacebookIdForAuth0UserAsync(App.User.Id, permissionsResult.AccessToken, default(CancellationToken))).ConfigureAwait(false), false).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        // Every failure of the server update is logged and swallowed, so the
                        // permission check below still runs.
                        Logger.Error(ex, "failed to set facebook id for user {0}, continuing without showing error", App.User?.Id);
                    }

                    // The permission is read with the new token right after login, with no
                    // separate request step.
                    var userFriendsPermissionAfterLogin = await GetUserFriendsPermissionAsync(accessToken, cancellationToken).ConfigureAwait(false);
                    if (userFriendsPermissionAfterLogin == null)
                    {
                        return null;
                    }

                    return userFriendsPermissionAfterLogin.Status == "granted";
                }
            }

            // When an existing token's list already has user_friends, the answer comes straight
            // from its status and no prompt is shown.
            var userFriendsPermission = await GetUserFriendsPermissionAsync(accessToken, cancellationToken).ConfigureAwait(false);
            if (userFriendsPermission != null)
            {
                return userFriendsPermission.Status == "granted";
            }

            // The user is prompted only when the permission is missing. The prompt's own token is
            // not used, and the re-check below still goes with the original token.
            var userFriendsPermissionRequestResult = await _authManager.RequestFacebookPermissionsAsync(new[] { "user_friends" }, cancellationToken).ConfigureAwait(false);
            if (userFriendsPermissionRequestResult == null)
            {
                return null;
            }

            userFriendsPermission = await GetUserFriendsPermissionAsync(accessToken, cancellationToken).ConfigureAwait(false);
            if (userFriendsPermission == null)
            {
                return null;
            }

            return userFriendsPermission.Status == "granted";
        }

        /// <summary>
        /// Fetches the token's permission list and returns the user_friends entry, or null when it
        /// is absent.
        /// </summary>
        private async Task<FacebookPermission> GetUserFriendsPermissionAsync(string accessToken, CancellationToken cancellationToken)
        {
            FacebookPermissionIEnumerableFacebookDelegationResult result = await _authManager.ExecuteUsingUnauthenticatedHttpClient((client) =>
                        client.GetMyFacebookPermissionsAsync(accessToken, cancellationToken))
                .ConfigureAwait(false);
            if (result.Error != null)
            {
                throw new FacebookDelegationErrorException(result.Error);
            }

            var permissions = result.Result;
            // SingleOrDefault throws if the list holds more than one user_friends entry.
            return permissions.SingleOrDefault(p => p.Permission == "user_friends");
        }
    }
}
