using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.RestClient.Proxy
{
    /// <summary> The Taltatra service client. </summary>
    public partial class TaltatraClient
    {
        private readonly ClientDiagnostics _clientDiagnostics;
        private readonly HttpPipeline _pipeline;
        internal TaltatraRestClient RestClient { get; }

        /// <summary> Initializes a new instance of TaltatraClient for mocking. </summary>
        protected TaltatraClient()
        {
        }

        /// <summary> Initializes a new instance of TaltatraClient. </summary>
        /// <param name="credential"> A credential used to authenticate to an Azure Service. </param>
        /// <param name="endpoint"> The parameter added to every request identifying the publicly available points of access to the API of different cloud customers. </param>
        /// <param name="options"> The options for configuring the client. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="credential"/> is null. </exception>
        public TaltatraClient(TokenCredential credential, Uri endpoint = default, TaltatraClientOptions options = default)
        {
            // The credential is the only argument this constructor checks. A null credential would
            // otherwise fail only when the first request asks for a token.
            if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential));
            }
            // When no endpoint is given, a Uri is built here from the string shown, before the
            // rest client receives it.
            endpoint ??= new Uri("");
            // When the caller passes no options, the client is pinned to service version Vv3_0 and
            // uses default pipeline settings.
            options ??= new TaltatraClientOptions(TaltatraClientOptions.ServiceVersion.Vv3_0);
            // This must come after the options are defaulted, because the diagnostics are built
            // from those options. Every operation scope created in this class comes from this
            // instance.
            _clientDiagnostics = new ClientDiagnostics(options);
            // This is the only scope requested from the credential. The credential must be able to
            // issue a token for it, or every call will fail when the token is fetched.
            var scopes = new string[] { "https://management.azure.com/.default" };
            // The bearer policy is added to the pipeline built from the options, so every request
            // sent through this client carries a token that the credential obtained for the scopes
            // above. The same pipeline is passed to the rest client below, so both the async and
            // sync calls share this authentication.
            _pipeline = HttpPipelineBuilder.Build(options, new BearerTokenAuthenticationPolicy(credential, scopes));
            // The rest client is created last because it needs both the diagnostics and the
            // finished pipeline. All public methods delegate to it.
            RestClient = new TaltatraRestClient(_clientDiagnostics, _pipeline, endpoint);
        }

        /// <summary> Initializes a new instance of TaltatraClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> The parameter added to every request identifying the publicly available points of access to the API of different cloud customers. </param>
        internal TaltatraClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri endpoint = null)
        {
            // This constructor builds no pipeline and adds no authentication policy. The given
            // pipeline and diagnostics are used as they are, and the endpoint, which may be null,
            // is passed straight to the rest client.
            RestClient = new TaltatraRestClient(clientDiagnostics, pipeline, endpoint);
            _clientDiagnostics = clientDiagnostics;
            _pipeline = pipeline;
        }

        /// <summary> Gets accomplishments for a specific client. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientAccomplishment>>> FindAllAccomplishmentsAsync(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindAllAccomplishments");
            // The scope starts before the request, so its timing covers the whole call. The using
            // declaration ends the scope on every exit, whether the method returns or throws.
            scope.Start();
            try
            {
                // ConfigureAwait(false) lets the rest of the method run without returning to the
                // caller's synchronization context. This keeps blocking callers on a UI context
                // from deadlocking on this await.
                return await RestClient.FindAllAccomplishmentsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The exception is recorded on the scope before it propagates, so the traced
                // operation is marked as failed.
                scope.Failed(e);
                // A bare throw rethrows the same exception with its original stack trace. The
                // caller sees exactly what the rest client raised.
                throw;
            }
        }

        /// <summary> Gets accomplishments for a specific client. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientAccomplishment>> FindAllAccomplishments(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindAllAccomplishments");
            // The sync overloads create a scope with the same name as the async overload, so both
            // show up as one operation in traces.
            scope.Start();
            try
            {
                return RestClient.FindAllAccomplishments(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Signs in a client with their Apple user id, creating a user for them if one doesn&apos;t yet exist. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<AppleAuthResult>> SignInWithAppleAsync(AppleUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            // The argument is checked before the diagnostic scope is created, so a null body
            // throws ArgumentNullException without recording a failed operation.
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.SignInWithApple");
            scope.Start();
            try
            {
                // The awaited call stays inside the try block, so request failures raised after
                // the await are also recorded on the scope.
                return await RestClient.SignInWithAppleAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Signs in a client with their Apple user id, creating a user for them if one doesn&apos;t yet exist. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<AppleAuthResult> SignInWithApple(AppleUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.SignInWithApple");
            scope.Start();
            try
            {
                return RestClient.SignInWithApple(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Refreshes an apple refresh token to ensure it hasn&apos;t been revoked and if it has, revokes it in the system. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<AppleAuthResult>> RefreshAppleTokenAsync(string body, CancellationToken cancellationToken = default)
        {
            // The refresh token string is checked before any scope or request is created. An empty
            // string is not rejected here and is sent as it is.
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAppleToken");
            scope.Start();
            try
            {
                return await RestClient.RefreshAppleTokenAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Refreshes an apple refresh token to ensure it hasn&apos;t been revoked and if it has, revokes it in the system. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<AppleAuthResult> RefreshAppleToken(string body, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAppleToken");
            scope.Start();
            try
            {
                return RestClient.RefreshAppleToken(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the app store instance for the currently authenticated client based on the app store device id assigned in the request headers. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientAppStoreInstance>> GetMyAppStoreInstanceAsync(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyAppStoreInstance");
            // The device is identified by a request header rather than an argument, so this method
            // takes only a cancellation token.
            scope.Start();
            try
            {
                return await RestClient.GetMyAppStoreInstanceAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the app store instance for the currently authenticated client based on the app store device id assigned in the request headers. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientAppStoreInstance> GetMyAppStoreInstance(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyAppStoreInstance");
            scope.Start();
            try
            {
                return RestClient.GetMyAppStoreInstance(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Checks if the version of the app passed in in the header is the latest. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<AppVersionCheckResponse>> CheckAppVersionAsync(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.CheckAppVersion");
            // The app version being checked is sent in a header, not passed here, so this call has
            // no parameters besides the token.
            scope.Start();
            try
            {
                return await RestClient.CheckAppVersionAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Checks if the version of the app passed in in the header is the latest. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<AppVersionCheckResponse> CheckAppVersion(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.CheckAppVersion");
            scope.Start();
            try
            {
                return RestClient.CheckAppVersion(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all of the learn path nodes for the client given the language key. </summary>
        /// <param name="iso639Key"> The ISO639 code for the display language to use in localizing results. </param>
        /// <param name="campaignPathMarker"> The marker identifying the lesson paths. If not specified, the daily lesson path is used. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="iso639Key"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<IList<LearnPathNode>>>> GetMyLearnPathNodesAsync(string iso639Key, string campaignPathMarker = null, CancellationToken cancellationToken = default)
        {
            // Only the language key is required. A null campaignPathMarker passes through, and the
            // summary above says the daily lesson path is then used.
            if (iso639Key == null)
            {
                throw new ArgumentNullException(nameof(iso639Key));
            }

            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyLearnPathNodes");
            scope.Start();
            try
            {
                // campaignPathMarker may be null here and is forwarded unchanged.
                return await RestClient.GetMyLearnPathNodesAsync(iso639Key, campaignPathMarker, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all of the learn path nodes for the client given the language key. </summary>
        /// <param name="iso639Key"> The ISO639 code for the display language to use in localizing results. </param>
        /// <param name="campaignPathMarker"> The marker identifying the lesson paths. If not specified, the daily lesson path is used. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<IList<LearnPathNode>>> GetMyLearnPathNodes(string iso639Key, string campaignPathMarker = null, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyLearnPathNodes");
            scope.Start();
            try
            {
                return RestClient.GetMyLearnPathNodes(iso639Key, campaignPathMarker, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets lesson with specified id. </summary>
        /// <param name="lessonId"> The id of the lesson to get. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientFlatLesson>> GetLessonByIdAsync(Guid lessonId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLessonById");
            scope.Start();
            try
            {
                // lessonId is a Guid value and cannot be null. Guid.Empty is not rejected here and
                // is sent as it is.
                return await RestClient.GetLessonByIdAsync(lessonId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets lesson with specified id. </summary>
        /// <param name="lessonId"> The id of the lesson to get. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientFlatLesson> GetLessonById(Guid lessonId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLessonById");
            scope.Start();
            try
            {
                return RestClient.GetLessonById(lessonId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Creates a new challenge entry result. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<ClientChallengeEntryResultClientResultCreationResponse>> CreateChallengeEntryResultAsync(ChallengeEntryResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            // The creation request is required. Its contents are not checked on the client.
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateChallengeEntryResult");
            scope.Start();
            try
            {
                return await RestClient.CreateChallengeEntryResultAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Creates a new challenge entry result. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientChallengeEntryResultClientResultCreationResponse> CreateChallengeEntryResult(ChallengeEntryResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateChallengeEntryResult");
            scope.Start();
            try
            {
                return RestClient.CreateChallengeEntryResult(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the leaderboard for a specific challenge entry. </summary>
        /// <param name="challengeEntryId"> The challenge entry id. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForChallengeEntryAsync(Guid challengeEntryId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForChallengeEntry");
            scope.Start();
            try
            {
                // The entry and challenge leaderboards return different element types:
                // LeaderboardEntry here and ChallengeLeaderboardEntry below.
                return await RestClient.GetLeaderboardForChallengeEntryAsync(challengeEntryId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the leaderboard for a specific challenge entry. </summary>
        /// <param name="challengeEntryId"> The challenge entry id. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<LeaderboardEntry>> GetLeaderboardForChallengeEntry(Guid challengeEntryId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForChallengeEntry");
            scope.Start();
            try
            {
                return RestClient.GetLeaderboardForChallengeEntry(challengeEntryId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the leaderboard for a specific challenge. </summary>
        /// <param name="challengeId"> The challenge id. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ChallengeLeaderboardEntry>>> GetLeaderboardForChallengeAsync(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForChallenge");
            scope.Start();
            try
            {
                return await RestClient.GetLeaderboardForChallengeAsync(challengeId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the leaderboard for a specific challenge. </summary>
        /// <param name="challengeId"> The challenge id. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ChallengeLeaderboardEntry>> GetLeaderboardForChallenge(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForChallenge");
            scope.Start();
            try
            {
                return RestClient.GetLeaderboardForChallenge(challengeId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the challenge entry ranks for &lt;paramref name="challengeId"/&gt; given the current user and their current challenge entries. </summary>
        /// <param name="challengeId"> The id of the challenge for which to retrieve the user&apos;s challenge entries. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ChallengeEntryRankInfo>>> GetChallengeEntryRanksAsync(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetChallengeEntryRanks");
            scope.Start();
            try
            {
                return await RestClient.GetChallengeEntryRanksAsync(challengeId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the challenge entry ranks for &lt;paramref name="challengeId"/&gt; given the current user and their current challenge entries. </summary>
        /// <param name="challengeId"> The id of the challenge for which to retrieve the user&apos;s challenge entries. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ChallengeEntryRankInfo>> GetChallengeEntryRanks(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetChallengeEntryRanks");
            scope.Start();
            try
            {
                return RestClient.GetChallengeEntryRanks(challengeId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the ids of all challenge entries and the accomplishments associated with each challenge entry for the requested challenge id. </summary>
        /// <param name="challengeId"> The id of the challenge for which to retrieve the user&apos;s challenge entries. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ChallengeEntryIdWithClientAccomplishment>>> FindChallengeEntryIdsWithAccomplishmentsAsync(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindChallengeEntryIdsWithAccomplishments");
            scope.Start();
            try
            {
                return await RestClient.FindChallengeEntryIdsWithAccomplishmentsAsync(challengeId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the ids of all challenge entries and the accomplishments associated with each challenge entry for the requested challenge id. </summary>
        /// <param name="challengeId"> The id of the challenge for which to retrieve the user&apos;s challenge entries. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ChallengeEntryIdWithClientAccomplishment>> FindChallengeEntryIdsWithAccomplishments(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindChallengeEntryIdsWithAccomplishments");
            scope.Start();
            try
            {
                return RestClient.FindChallengeEntryIdsWithAccomplishments(challengeId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the full list of challenges with the rank info. </summary>
        /// <param name="userIdentifier"> The value should be either &quot;me&quot; or the id of the user for which to retrieve rank information. Other values will result in failure. </param>
        /// <param name="instrumentGroupInternalName"> Used to filter results. </param>
        /// <param name="limit"> The limit to apply to the query. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="userIdentifier"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<ClientChallengeWithRankInfo>>> GetAllChallengesWithRankInfoAsync(string userIdentifier, string instrumentGroupInternalName, int? limit = null, CancellationToken cancellationToken = default)
        {
            // Only userIdentifier is checked. instrumentGroupInternalName and limit may be null
            // and are forwarded unchanged. The summary says userIdentifier must be "me" or a user
            // id, and no such check is made on the client.
            if (userIdentifier == null)
            {
                throw new ArgumentNullException(nameof(userIdentifier));
            }

            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllChallengesWithRankInfo");
            scope.Start();
            try
            {
                // A null limit is forwarded as is, so whatever limit applies is left to the rest
                // client and service.
                return await RestClient.GetAllChallengesWithRankInfoAsync(userIdentifier, instrumentGroupInternalName, limit, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the full list of challenges with the rank info. </summary>
        /// <param name="userIdentifier"> The value should be either &quot;me&quot; or the id of the user for which to retrieve rank information. Other values will result in failure. </param>
        /// <param name="instrumentGroupInternalName"> Used to filter results. </param>
        /// <param name="limit"> The limit to apply to the query. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IReadOnlyList<ClientChallengeWithRankInfo>> GetAllChallengesWithRankInfo(string userIdentifier, string instrumentGroupInternalName, int? limit = null, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllChallengesWithRankInfo");
            scope.Start();
            try
            {
                return RestClient.GetAllChallengesWithRankInfo(userIdentifier, instrumentGroupInternalName, limit, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Finds the most recent active challenge. If the client has an instrument group set up by using the &apos;me&apos; alias, we will look up the challenges that match the instrument group. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientChallengeWithNow>> FindMostRecentActiveChallengeByInstrumentGroupAsync(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindMostRecentActiveChallengeByInstrumentGroup");
            scope.Start();
            try
            {
                // The summary says which challenge counts as most recent and active depends on the
                // authenticated client's instrument group. Nothing on the client narrows the
                // result.
                return await RestClient.FindMostRecentActiveChallengeByInstrumentGroupAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Finds the most recent active challenge. If the client has an instrument group set up by using the &apos;me&apos; alias, we will look up the challenges that match the instrument group. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientChallengeWithNow> FindMostRecentActiveChallengeByInstrumentGroup(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindMostRecentActiveChallengeByInstrumentGroup");
            scope.Start();
            try
            {
                return RestClient.FindMostRecentActiveChallengeByInstrumentGroup(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Finds a challenge by its id. </summary>
        /// <param name="challengeId"> The id of the challenge to find. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientChallengeWithNow>> FindChallengeByIdAsync(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindChallengeById");
            scope.Start();
            try
            {
                return await RestClient.FindChallengeByIdAsync(challengeId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Finds a challenge by its id. </summary>
        /// <param name="challengeId"> The id of the challenge to find. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientChallengeWithNow> FindChallengeById(Guid challengeId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.FindChallengeById");
            scope.Start();
            try
            {
                return RestClient.FindChallengeById(challengeId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets information about the user and an app&apos;s features. For unauthenticated users, If the UDID is specified in the request body, it will be used to look up the user. If the UDID is not specified, the UDID associated with the app store device id identified by the azstd header will be used. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<ConfigurationAndUserResponse>> GetConfigurationAndUserAsync(UserRequest body, CancellationToken cancellationToken = default)
        {
            // The body is required even when it names no UDID. The summary says the service then
            // falls back to the header-identified device.
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetConfigurationAndUser");
            scope.Start();
            try
            {
                return await RestClient.GetConfigurationAndUserAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets information about the user and an app&apos;s features. For unauthenticated users, If the UDID is specified in the request body, it will be used to look up the user. If the UDID is not specified, the UDID associated with the app store device id identified by the azstd header will be used. </summary>
        /// <param name="body"> The body of the HTTP POST request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ConfigurationAndUserResponse> GetConfigurationAndUser(UserRequest body, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetConfigurationAndUser");
            scope.Start();
            try
            {
                return RestClient.GetConfigurationAndUser(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Associates the app center id provided with the currently authenticated user and output the resulting device. </summary>
        /// <param name="appCenterId"> The app center id to assign. </param>
        /// <param name="iso639KeyLanguageCode"> The ISO639 language code for the user. The list of values should match the string values of iso639code rows. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientDevice>> AssignAppCenterIdToCurrentUserAsync(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.AssignAppCenterIdToCurrentUser");
            scope.Start();
            try
            {
                // iso639KeyLanguageCode is not checked here and may be null when forwarded. The
                // summary says its values should match the service's iso639 codes.
                return await RestClient.AssignAppCenterIdToCurrentUserAsync(appCenterId, iso639KeyLanguageCode, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Associates the app center id provided with the currently authenticated user and output the resulting device. </summary>
        /// <param name="appCenterId"> The app center id to assign. </param>
        /// <param name="iso639KeyLanguageCode"> The ISO639 language code for the user. The list of values should match the string values of iso639code rows. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<ClientDevice> AssignAppCenterIdToCurrentUser(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.AssignAppCenterIdToCurrentUser");
            scope.Start();
            try
            {
                return RestClient.AssignAppCenterIdToCurrentUser(appCenterId, iso639KeyLanguageCode, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Removes the current user from the device identified by the specified app center id. </summary>
        /// <param name="appCenterId"> The app center id of the device to remove the current user from. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> RemoveCurrentUserFromDeviceAsync(Guid appCenterId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.RemoveCurrentUserFromDevice");
            scope.Start();
            try
            {
                // This returns a Response with no typed value, so callers judge the outcome from
                // the status only.
                return await RestClient.RemoveCurrentUserFromDeviceAsync(appCenterId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Removes the current user from the device identified by the specified app center id. </summary>
        /// <param name="appCenterId"> The app center id of the device to remove the current user from. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response RemoveCurrentUserFromDevice(Guid appCenterId, CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.RemoveCurrentUserFromDevice");
            scope.Start();
            try
            {
                return RestClient.RemoveCurrentUserFromDevice(appCenterId, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the max level of difficulty categories visible to the user. 1 = Foundation only, 2 = Foundation and Standard, 3 = Foundation, Standard and Challenging. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IntHolder>> GetMaxLevelOfDifficultyCategoriesAsync(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMaxLevelOfDifficultyCategories");
            // The returned holder wraps a level from 1 to 3, where 1 = Foundation only and 3 =
            // Foundation, Standard and Challenging.
            scope.Start();
            try
            {
                return await RestClient.GetMaxLevelOfDifficultyCategoriesAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the max level of difficulty categories visible to the user. 1 = Foundation only, 2 = Foundation and Standard, 3 = Foundation, Standard and Challenging. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual Response<IntHolder> GetMaxLevelOfDifficultyCategories(CancellationToken cancellationToken = default)
        {
            using DiagnosticScope scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMaxLevelOfDifficultyCategories");
            scope.Start();
            try
            {
                return RestClient.GetMaxLevelOfDifficultyCategories(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
