namespace Welrito.Mobile.RestClient.Proxy
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections;
    using System.Collections.Generic;
    using Welrito.Mobile.RestClient.Proxy.Models;
    using NLog;
    using System.Text.Json;
    using System.Net.Http;
    using Azure;
    using Azure.Core;
    using Azure.Core.Pipeline;

    public partial class TaltatraClient
    {
        /// <summary>
        /// Refresh Jwt for anonymous user
        /// </summary>
        /// <param name="jwt">Anonymous JWT<see href="https://docs.microsoft.com/en-us/aspnet/core/security/authorization/policies">Policy-based authorization in ASP.NET Core</see>, for information on security and authorization in the Accelerate solution.</param>
        /// <param name="anonymousRefreshToken">A string representing the refresh token for the anonymous jwt.</param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<AnonymousAuthResult>> RefreshAnonymousJwtAsync(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default)
        {
            // Every wrapper in this class follows the same shape: open a named diagnostic scope,
            // start it, forward to the REST layer, and mark the scope failed before rethrowing.
            // The scope name is the class and method name without the Async suffix, so traces for
            // each call are grouped under a stable operation name.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAnonymousJwt");
            // The scope must be started before the request is sent, so the recorded duration and
            // any failure cover the whole REST call. The using declaration disposes the scope when
            // the method returns or throws, which closes it on every path.
            scope.Start();
            try
            {
                // ConfigureAwait(false) keeps the continuation off the caller's synchronization
                // context. Without it, a caller that blocks on the task from a UI thread could
                // deadlock.
                return await RestClient.RefreshAnonymousJwtAsync(jwt, anonymousRefreshToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Every exception is recorded on the scope before it leaves the method, including
                // cancellation and argument checks raised by the REST layer, so failed calls show
                // up in diagnostics.
                scope.Failed(e);
                // A bare throw rethrows the same exception and keeps its original stack trace;
                // throw e would reset the trace to this line.
                throw;
            }
        }

        /// <summary>
        /// CreateSubscription
        /// </summary>
        /// <param name="body"></param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="body"/> is null.</exception>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response> CreateSubscriptionAsync(SubscriptionCreationRequest body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateSubscription");
            scope.Start();
            try
            {
                // The REST layer is the one that rejects a null body. The scope still records that
                // failure, because it is raised inside the try block.
                return await RestClient.CreateSubscriptionAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Invalidate the user&apos;s subscription state
        /// </summary>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response> InvalidateSubscriptionStateAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.InvalidateSubscriptionState");
            scope.Start();
            try
            {
                // This call takes no user id, so it acts on whichever user the client is signed in
                // as.
                return await RestClient.InvalidateSubscriptionStateAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Update user&apos;s nickname
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="body"></param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="body"/> is null.</exception>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<User>> UpdateUserNicknameAsync(Guid userId, StringHolder body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateUserNickname");
            scope.Start();
            try
            {
                // Only the body is null-checked downstream; an empty Guid for userId is passed
                // through unchanged.
                return await RestClient.UpdateUserNicknameAsync(userId, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Returns if a nickname of a user is available
        /// </summary>
        /// <param name="nickname"></param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<BoolHolder>> IsUserNicknamePresentAsync(string? nickname = default, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.IsUserNicknamePresent");
            scope.Start();
            try
            {
                // A null nickname is allowed and forwarded as is. How the service answers a
                // missing nickname depends on the REST layer and the server.
                return await RestClient.IsUserNicknamePresentAsync(nickname, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Returns user&apos;s premium information
        /// </summary>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<UserPremiumInfo>> GetUserPremiumInfoAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserPremiumInfo");
            scope.Start();
            try
            {
                // This version has no user id and reads the signed-in user's info, while
                // GetUserPremiumInfoForUserAsync takes an explicit id.
                return await RestClient.GetUserPremiumInfoAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Returns user&apos;s premium information for ther user&apos;s id
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<UserPremiumInfo>> GetUserPremiumInfoForUserAsync(Guid userId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUserPremiumInfoForUser");
            scope.Start();
            try
            {
                return await RestClient.GetUserPremiumInfoForUserAsync(userId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Gets user objects for fellowship requests
        /// </summary>
        /// <param name="userFacebookName"></param>
        /// <param name="body"></param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="body"/> is null.</exception>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<IReadOnlyList<User>>> GetUsersForFellowshipRequestsAsync(string userFacebookName, IEnumerable<FellowshipRequest> body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetUsersForFellowshipRequests");
            scope.Start();
            try
            {
                // The body is forwarded as an IEnumerable, so a lazily built sequence is only
                // enumerated when the REST layer serializes it. An empty sequence is forwarded
                // without any check here.
                return await RestClient.GetUsersForFellowshipRequestsAsync(userFacebookName, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Updates a user&apos;s facebook id for auth0
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="facebookAccessToken"></param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<User>> UpdateFacebookIdForAuth0UserAsync(Guid userId, string? facebookAccessToken = default, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateFacebookIdForAuth0User");
            scope.Start();
            try
            {
                // The access token is optional and may be null; it is passed through without
                // validation.
                return await RestClient.UpdateFacebookIdForAuth0UserAsync(userId, facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Get the picture urls, original, small, medium, large for a particular user
        /// </summary>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<PictureUrls>> GetPictureUrlsAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPictureUrls");
            scope.Start();
            try
            {
                // This call takes no user id, so the picture addresses returned are for the user
                // the client is signed in as.
                return await RestClient.GetPictureUrlsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
