#nullable disable

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.RestClient.Proxy
{
    /// <summary> The TaltatraClient service client. </summary>
    public partial class TaltatraClient
    {
        /// <summary> Public API to Get all Playlist Groups including their Playlists (without Items). </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientPlaylistGroup>>> GetAllPlaylistGroupsAsync(CancellationToken cancellationToken = default)
        {
            // The scope name is "TaltatraClient." plus the operation name without the Async
            // suffix; every method in this class follows that pattern, so traces stay consistent
            // if the name is kept in step with the method.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllPlaylistGroups");
            // Start must run before the try, so that Failed and the disposal in the using
            // statement act on a scope that was started.
            scope.Start();
            try
            {
                // ConfigureAwait(false) avoids resuming on the caller's synchronization context,
                // so a mobile UI thread blocking on this task does not deadlock.
                var response = await RestClient.GetAllPlaylistGroupsAsync(cancellationToken).ConfigureAwait(false);
                // Returning inside the try keeps the awaited call and any exception it throws
                // within the scope, so a failure is recorded before the scope is disposed at
                // method exit.
                return response;
            }
            catch (Exception e)
            {
                // Marks the diagnostic scope as failed before the exception leaves; without this,
                // a faulted call would look like a successful span in tracing.
                scope.Failed(e);
                // A bare throw keeps the original stack trace; "throw e" would reset it to this
                // line.
                throw;
            }
        }

        /// <summary> Public API to Get all Playlists for given Playlist internal names with its Tracks. </summary>
        /// <param name="body"></param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientPlaylistWithClientGeneralTracks>>> GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesAsync(IEnumerable<string> body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames");
            scope.Start();
            try
            {
                // The body is passed through as given; an empty or null sequence reaches the
                // RestClient call unchanged, and this wrapper adds no check of its own.
                var response = await RestClient.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesAsync(body, cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Registration of Mobile-Client's Push Token and Registration Id for given AppCenterId. </summary>
        /// <param name="appCenterId"> AppCenter Object Id. </param>
        /// <param name="pushToken"></param>
        /// <param name="notificationHubRegistrationId"></param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<PushRegistrationInfo>> RegisterForAzureNotificationHubAsync(Guid appCenterId, string pushToken, string notificationHubRegistrationId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RegisterForAzureNotificationHub");
            scope.Start();
            try
            {
                // The appCenterId, push token and registration id are forwarded as they are. A
                // Guid.Empty id or a null token is not rejected here, so any validation must come
                // from the RestClient call or the service.
                var response = await RestClient.RegisterForAzureNotificationHubAsync(appCenterId, pushToken, notificationHubRegistrationId, cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Public API to get neccessary public Configuration-Data for the Mobile-Clients. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<Configuration>> GetPublicConfigurationAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicConfiguration");
            scope.Start();
            try
            {
                var response = await RestClient.GetPublicConfigurationAsync(cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> This Endpoint Creates a Device without a linked User. </summary>
        /// <param name="appCenterId"> Mobile App-Center-ID. </param>
        /// <param name="iso639KeyLanguageCode"> Two Letter uppercase code. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> CreateDeviceWithoutUserAsync(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateDeviceWithoutUser");
            scope.Start();
            try
            {
                // Only a plain Response is returned, with no typed body, so callers must read the
                // status themselves to know whether the device was created.
                var response = await RestClient.CreateDeviceWithoutUserAsync(appCenterId, iso639KeyLanguageCode, cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the Name of the Logged in User. </summary>
        /// <param name="facebookAccessToken"> The Facebook token to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<StringFacebookDelegationResult>> GetMyFacebookNameAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookName");
            scope.Start();
            try
            {
                // The access token goes on to the RestClient call unchanged. It is passed to the
                // diagnostic scope only through the exception, if the call fails.
                var response = await RestClient.GetMyFacebookNameAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the verified permission set for the logged in user. </summary>
        /// <param name="facebookAccessToken"> The Facebook token to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FacebookPermissionIEnumerableFacebookDelegationResult>> GetMyFacebookPermissionsAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookPermissions");
            scope.Start();
            try
            {
                // Each social-login call in this class takes its own access token argument; none
                // of them keeps the token between calls.
                var response = await RestClient.GetMyFacebookPermissionsAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get my Facebook friend list. </summary>
        /// <param name="facebookAccessToken"> The Facebook token to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FacebookFriendIEnumerableFacebookDelegationResult>> GetMyFacebookFriendsAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookFriends");
            scope.Start();
            try
            {
                var response = await RestClient.GetMyFacebookFriendsAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the user information for the current Facebook access token. </summary>
        /// <param name="facebookAccessToken"> The Facebook token to use. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FacebookUserInfoFacebookDelegationResult>> GetMyFacebookUserInfoAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookUserInfo");
            scope.Start();
            try
            {
                var response = await RestClient.GetMyFacebookUserInfoAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
