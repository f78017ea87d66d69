#nullable disable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.RestClient.Proxy
{
    public partial class TaltatraClient
    {
        /// <summary> Gets the general tracks of the playlist. </summary>
        /// <param name="playlistInternalName"> The internal name of the playlist to search. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="playlistInternalName"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetGeneralTracksByPlaylistNameAsync(string playlistInternalName, CancellationToken cancellationToken = default)
        {
            // The scope name is shared with the blocking overload, so traces from either variant
            // group under one operation. Keep the two strings identical when renaming.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetGeneralTracksByPlaylistName");
            // Start must come before the try so that the scope is already running when Failed is
            // called from the catch below.
            scope.Start();
            try
            {
                // ConfigureAwait(false) avoids resuming on the caller's synchronization context,
                // so a UI thread blocking on this task cannot deadlock the continuation. The using
                // declaration keeps the scope open until the awaited call finishes, so the traced
                // span covers the whole request.
                return await RestClient.GetGeneralTracksByPlaylistNameAsync(playlistInternalName, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Every exception from the RestClient call is recorded on the scope before it
                // propagates, including argument checks and OperationCanceledException from the
                // token. A cancelled call therefore shows up as a failed span.
                scope.Failed(e);
                // A bare throw rethrows the same exception with its original stack trace. Using
                // throw e here would reset the trace to this wrapper.
                throw;
            }
        }

        /// <summary> Gets the general tracks of the playlist. </summary>
        /// <param name="playlistInternalName"> The internal name of the playlist to search. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="playlistInternalName"/> is null. </exception>
        public virtual Response<IReadOnlyList<ClientGeneralTrack>> GetGeneralTracksByPlaylistName(string playlistInternalName, CancellationToken cancellationToken = default)
        {
            // The blocking variant mirrors the async one step for step; only the RestClient call
            // differs. Changes to tracing must be made in both.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetGeneralTracksByPlaylistName");
            scope.Start();
            try
            {
                // The call runs synchronously on the caller's thread, and the scope is disposed
                // when the method returns or throws.
                return RestClient.GetGeneralTracksByPlaylistName(playlistInternalName, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Searches and filter on all general tracks. </summary>
        /// <param name="iso639KeyLanguageCode"> The languageCode to search. </param>
        /// <param name="searchTerm"> The search term to search for. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="iso639KeyLanguageCode"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="searchTerm"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<GeneralTrackSearchResult>>> SearchGeneralTracksAsync(string iso639KeyLanguageCode, string searchTerm, CancellationToken cancellationToken = default)
        {
            // Both search arguments are documented as required. A null for either is expected to
            // surface as ArgumentNullException through the catch below, so it is traced as a
            // failure.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SearchGeneralTracks");
            scope.Start();
            try
            {
                // The language code and search term are forwarded unchanged. No trimming or
                // empty-string handling happens in this wrapper.
                return await RestClient.SearchGeneralTracksAsync(iso639KeyLanguageCode, searchTerm, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Searches and filter on all general tracks. </summary>
        /// <param name="iso639KeyLanguageCode"> The languageCode to search. </param>
        /// <param name="searchTerm"> The search term to search for. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="iso639KeyLanguageCode"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="searchTerm"/> is null. </exception>
        public virtual Response<IReadOnlyList<GeneralTrackSearchResult>> SearchGeneralTracks(string iso639KeyLanguageCode, string searchTerm, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SearchGeneralTracks");
            scope.Start();
            try
            {
                return RestClient.SearchGeneralTracks(iso639KeyLanguageCode, searchTerm, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Find a general track by id. </summary>
        /// <param name="id"> The guid of the general track. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientGeneralTrack>> GetGeneralTrackByIdAsync(Guid id, CancellationToken cancellationToken = default)
        {
            // The id is a value type, so there is no null case here. Guid.Empty is forwarded
            // as-is.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetGeneralTrackById");
            scope.Start();
            try
            {
                return await RestClient.GetGeneralTrackByIdAsync(id, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Find a general track by id. </summary>
        /// <param name="id"> The guid of the general track. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientGeneralTrack> GetGeneralTrackById(Guid id, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetGeneralTrackById");
            scope.Start();
            try
            {
                return RestClient.GetGeneralTrackById(id, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get all public instrumentgroup entities. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<InstrumentGroup>>> GetAllInstrumentGroupsAsync(CancellationToken cancellationToken = default)
        {
            // There are no arguments, so the only inputs that can fail the call are the token and
            // the service response.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllInstrumentGroups");
            scope.Start();
            try
            {
                return await RestClient.GetAllInstrumentGroupsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get all public instrumentgroup entities. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<InstrumentGroup>> GetAllInstrumentGroups(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllInstrumentGroups");
            scope.Start();
            try
            {
                return RestClient.GetAllInstrumentGroups(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the lesson progress for the specified lesson for the requesting client. </summary>
        /// <param name="lessonId"> The lesson id. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<LessonProgressInfo>> GetLessonProgressAsync(Guid lessonId, CancellationToken cancellationToken = default)
        {
            // The result is per requesting client. The wrapper adds no identity of its own, so
            // whatever identifies the client must already be configured on the RestClient.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLessonProgress");
            scope.Start();
            try
            {
                return await RestClient.GetLessonProgressAsync(lessonId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the lesson progress for the specified lesson for the requesting client. </summary>
        /// <param name="lessonId"> The lesson id. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<LessonProgressInfo> GetLessonProgress(Guid lessonId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLessonProgress");
            scope.Start();
            try
            {
                return RestClient.GetLessonProgress(lessonId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the progress for all lessons for the requesting device user. </summary>
        /// <param name="campaignPathMarker"> Optional. The campaign path marker to filter lessons for. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<LessonProgressInfo>>> GetProgressForAllLessonsAsync(string campaignPathMarker = null, CancellationToken cancellationToken = default)
        {
            // campaignPathMarker is optional. Null is passed straight through to the RestClient
            // rather than being replaced with a default here.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetProgressForAllLessons");
            scope.Start();
            try
            {
                // The same null-or-value marker reaches both overloads, so filtering behaviour is
                // decided below this layer.
                return await RestClient.GetProgressForAllLessonsAsync(campaignPathMarker, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the progress for all lessons for the requesting device user. </summary>
        /// <param name="campaignPathMarker"> Optional. The campaign path marker to filter lessons for. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<LessonProgressInfo>> GetProgressForAllLessons(string campaignPathMarker = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetProgressForAllLessons");
            scope.Start();
            try
            {
                return RestClient.GetProgressForAllLessons(campaignPathMarker, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all level entry ids which have results for the requesting client. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<LevelEntryIdWithClientAccomplishment>>> FindLevelEntryIdsWithAccomplishmentsAsync(CancellationToken cancellationToken = default)
        {
            // As with lesson progress, the result depends on which client is making the request,
            // not on any argument.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.FindLevelEntryIdsWithAccomplishments");
            scope.Start();
            try
            {
                return await RestClient.FindLevelEntryIdsWithAccomplishmentsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all level entry ids which have results for the requesting client. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<LevelEntryIdWithClientAccomplishment>> FindLevelEntryIdsWithAccomplishments(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.FindLevelEntryIdsWithAccomplishments");
            scope.Start();
            try
            {
                return RestClient.FindLevelEntryIdsWithAccomplishments(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Finds level entries by an instrument group id. </summary>
        /// <param name="instrumentGroupId"> The instrument group by which to filter the level entries. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientLevelEntry>>> FindLevelEntriesByInstrumentGroupIdAsync(Guid instrumentGroupId, CancellationToken cancellationToken = default)
        {
            // Guid.Empty is not rejected here and reaches the RestClient unchanged.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.FindLevelEntriesByInstrumentGroupId");
            scope.Start();
            try
            {
                return await RestClient.FindLevelEntriesByInstrumentGroupIdAsync(instrumentGroupId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Finds level entries by an instrument group id. </summary>
        /// <param name="instrumentGroupId"> The instrument group by which to filter the level entries. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientLevelEntry>> FindLevelEntriesByInstrumentGroupId(Guid instrumentGroupId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.FindLevelEntriesByInstrumentGroupId");
            scope.Start();
            try
            {
                return RestClient.FindLevelEntriesByInstrumentGroupId(instrumentGroupId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Create a new level entry result. </summary>
        /// <param name="body"> The create level entry result request object containing the required information. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<ClientLevelEntryResultClientResultCreationResponse>> CreateLevelEntryResultAsync(LevelEntryResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            // This is the only write of a level result in this file. If the request fails after
            // the service has accepted it, the exception still marks the scope failed; retrying
            // then may create a second result.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateLevelEntryResult");
            scope.Start();
            try
            {
                // A null body is documented to raise ArgumentNullException. Because that happens
                // inside the try, it is recorded on the scope like any service error.
                return await RestClient.CreateLevelEntryResultAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Create a new level entry result. </summary>
        /// <param name="body"> The create level entry result request object containing the required information. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual Response<ClientLevelEntryResultClientResultCreationResponse> CreateLevelEntryResult(LevelEntryResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateLevelEntryResult");
            scope.Start();
            try
            {
                return RestClient.CreateLevelEntryResult(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the leaderboard for a level entry (with the top result for each user). </summary>
        /// <param name="levelEntryId"> The level entry id of interest. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForLevelEntryAsync(Guid levelEntryId, CancellationToken cancellationToken = default)
        {
            // The leaderboard holds one top result per user, according to the summary above. No
            // ordering or trimming is applied in this wrapper.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForLevelEntry");
            scope.Start();
            try
            {
                return await RestClient.GetLeaderboardForLevelEntryAsync(levelEntryId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the leaderboard for a level entry (with the top result for each user). </summary>
        /// <param name="levelEntryId"> The level entry id of interest. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<LeaderboardEntry>> GetLeaderboardForLevelEntry(Guid levelEntryId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForLevelEntry");
            scope.Start();
            try
            {
                return RestClient.GetLeaderboardForLevelEntry(levelEntryId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get all public playlist group entities. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientPlaylistGroup>>> GetAllPlaylistGroupsAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllPlaylistGroups");
            scope.Start();
            try
            {
                return await RestClient.GetAllPlaylistGroupsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get all public playlist group entities. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientPlaylistGroup>> GetAllPlaylistGroups(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllPlaylistGroups");
            scope.Start();
            try
            {
                return RestClient.GetAllPlaylistGroups(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all playlists with their corresponding general track in the specified language. </summary>
        /// <param name="body"> The internal playlist names. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<ClientPlaylistWithClientGeneralTracks>>> GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesAsync(IEnumerable<string> body, CancellationToken cancellationToken = default)
        {
            // The body is an IEnumerable of internal playlist names. It is handed over without
            // being materialized here, so a lazily evaluated sequence is enumerated by the
            // RestClient, possibly during serialization.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames");
            scope.Start();
            try
            {
                // An empty sequence is forwarded as-is. Only a null sequence is documented to
                // throw.
                return await RestClient.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all playlists with their corresponding general track in the specified language. </summary>
        /// <param name="body"> The internal playlist names. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual Response<IReadOnlyList<ClientPlaylistWithClientGeneralTracks>> GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames(IEnumerable<string> body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames");
            scope.Start();
            try
            {
                return RestClient.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Performs the AppCenter pull operation. </summary>
        /// <param name="appCenterId"> The id (Guid) which was sent by AppCenter with the pull request. </param>
        /// <param name="pushToken"> The push token of the device. </param>
        /// <param name="notificationHubRegistrationId"> The existing notification hub registration id of the device. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="pushToken"/> is null. </exception>
        public virtual async Task<Response<PushRegistrationInfo>> RegisterForAzureNotificationHubAsync(Guid appCenterId, string pushToken, string notificationHubRegistrationId = null, CancellationToken cancellationToken = default)
        {
            // pushToken is required, while notificationHubRegistrationId may be null. The null
            // case is forwarded so the RestClient decides between a new and an existing
            // registration.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RegisterForAzureNotificationHub");
            scope.Start();
            try
            {
                // The argument order must match the RestClient signature exactly, because two of
                // the three arguments are strings and would compile if swapped.
                return await RestClient.RegisterForAzureNotificationHubAsync(appCenterId, pushToken, notificationHubRegistrationId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Performs the AppCenter pull operation. </summary>
        /// <param name="appCenterId"> The id (Guid) which was sent by AppCenter with the pull request. </param>
        /// <param name="pushToken"> The push token of the device. </param>
        /// <param name="notificationHubRegistrationId"> The existing notification hub registration id of the device. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="pushToken"/> is null. </exception>
        public virtual Response<PushRegistrationInfo> RegisterForAzureNotificationHub(Guid appCenterId, string pushToken, string notificationHubRegistrationId = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RegisterForAzureNotificationHub");
            scope.Start();
            try
            {
                return RestClient.RegisterForAzureNotificationHub(appCenterId, pushToken, notificationHubRegistrationId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the public configuration. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<Configuration>> GetPublicConfigurationAsync(CancellationToken cancellationToken = default)
        {
            // The configuration is returned as the RestClient produced it. This wrapper does no
            // caching, so each call makes a new request.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicConfiguration");
            scope.Start();
            try
            {
                return await RestClient.GetPublicConfigurationAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the public configuration. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<Configuration> GetPublicConfiguration(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPublicConfiguration");
            scope.Start();
            try
            {
                return RestClient.GetPublicConfiguration(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Creates a client device in the backend so that it is known, but not attached to a specific user. </summary>
        /// <param name="appCenterId"> The appCenterId which identifies the installation id of the client. </param>
        /// <param name="iso639KeyLanguageCode"> The language code (using ISO 639 key 1) to set for the device. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> CreateDeviceWithoutUserAsync(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            // This returns a bare Response with no content model. Callers can only inspect the
            // status and headers.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateDeviceWithoutUser");
            scope.Start();
            try
            {
                // The language code is not documented as required here, unlike in
                // SearchGeneralTracks. This wrapper passes null through unchanged.
                return await RestClient.CreateDeviceWithoutUserAsync(appCenterId, iso639KeyLanguageCode, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Creates a client device in the backend so that it is known, but not attached to a specific user.
        /// </summary>
        /// <param name="appCenterId">The appCenterId which identifies the installation id of the client.</param>
        /// <param name="iso639KeyLanguageCode">The language code (using ISO 639 key 1) to set for the device.</param>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        public virtual Response CreateDeviceWithoutUser(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateDeviceWithoutUser");
            scope.Start();
            try
            {
                return RestClient.CreateDeviceWithoutUser(appCenterId, iso639KeyLanguageCode, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets my Facebook user info. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FacebookUserInfoFacebookDelegationResult>> GetMyFacebookUserInfoAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            // The access token is passed in per call and is not stored by this wrapper. The same
            // scope pattern still records failures, so exception messages from the RestClient end
            // up in traces.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookUserInfo");
            scope.Start();
            try
            {
                // The result type is a delegation wrapper, so a response can carry a result object
                // even when the delegated lookup itself did not succeed. Callers must check its
                // contents, not just the absence of an exception.
                return await RestClient.GetMyFacebookUserInfoAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets my Facebook user info. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<FacebookUserInfoFacebookDelegationResult> GetMyFacebookUserInfo(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookUserInfo");
            scope.Start();
            try
            {
                return RestClient.GetMyFacebookUserInfo(facebookAccessToken, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets my Facebook username. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<StringFacebookDelegationResult>> GetMyFacebookNameAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            // This follows the same delegation pattern as GetMyFacebookUserInfo, returning only
            // the name.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookName");
            scope.Start();
            try
            {
                return await RestClient.GetMyFacebookNameAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets my Facebook username. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<StringFacebookDelegationResult> GetMyFacebookName(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookName");
            scope.Start();
            try
            {
                return RestClient.GetMyFacebookName(facebookAccessToken, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the Facebook user&apos;s friends. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FacebookFriendIEnumerableFacebookDelegationResult>> GetMyFacebookFriendsAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            // The friends list arrives inside the same delegation wrapper, so an empty result and
            // a failed delegation are distinguished by the wrapper's contents rather than by an
            // exception.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookFriends");
            scope.Start();
            try
            {
                return await RestClient.GetMyFacebookFriendsAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the Facebook user&apos;s friends. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<FacebookFriendIEnumerableFacebookDelegationResult> GetMyFacebookFriends(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookFriends");
            scope.Start();
            try
            {
                return RestClient.GetMyFacebookFriends(facebookAccessToken, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets my Facebook permissions. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FacebookPermissionIEnumerableFacebookDelegationResult>> GetMyFacebookPermissionsAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            // Permissions are fetched with the same token pattern as the other profile calls.
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookPermissions");
            scope.Start();
            try
            {
                return await RestClient.GetMyFacebookPermissionsAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets my Facebook permissions. </summary>
        /// <param name="facebookAccessToken"> The facebook access token to fetch the user info with. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<FacebookPermissionIEnumerableFacebookDelegationResult> GetMyFacebookPermissions(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFacebookPermissions");
            scope.Start();
            try
            {
                return RestClient.GetMyFacebookPermissions(facebookAccessToken, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all instruments which can be attached to a newly registered user on the client side. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientPublicInstrument>>> GetInstrumentsAsync(CancellationToken cancellationToken = default)
        {
            // The block-form using is equivalent to the using declarations above. The scope is
            // disposed after the awaited call completes or throws.
            using (var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetInstruments"))
            {
                // Start sits inside the using block but before the try, matching the other
                // methods.
                scope.Start();
                try
                {
                    // ConfigureAwait(false) applies here as well. The scope stays open until the
                    // await finishes because the return happens inside the using block.
                    return await RestClient.GetInstrumentsAsync(cancellationToken).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    // Failures are recorded before leaving the using block, so Failed always runs
                    // before the scope is disposed.
                    scope.Failed(e);
                    throw;
                }
            }
        }
    }
}
