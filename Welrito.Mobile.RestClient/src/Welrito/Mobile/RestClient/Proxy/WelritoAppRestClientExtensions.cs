using Microsoft.Rest;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.RestClient.Proxy
{
    /// <summary>
    /// Extension methods over IWelritoAppRestClient. Each server call comes as a pair: a blocking
    /// method and an awaitable one. The blocking method always delegates to the awaitable one, so
    /// request building, error handling and deserialization live in one place. Each awaitable
    /// method hands back only the deserialized body and drops the status code and headers. Callers
    /// who need those must call the matching WithHttpMessagesAsync method directly.
    /// </summary>
    public static class WelritoAppRestClientExtensions
    {
        /// <summary>
        /// This blocking method, like every blocking method in this class, never takes a
        /// CancellationToken, so the call cannot be cancelled. GetAwaiter().GetResult() rethrows
        /// the original exception instead of wrapping it in an AggregateException, so callers catch
        /// the same exception types as with the awaitable form.
        /// </summary>
        public static IList<Accomplishment> FindAllAccomplishments(this IWelritoAppRestClient operations)
        {
            // This blocks the calling thread until the request finishes. Calling it from a thread
            // that must stay responsive will stall that thread for the whole round trip.
            return operations.FindAllAccomplishmentsAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Return all accomplishments from a tenant.
        /// </summary>
        public static async Task<IList<Accomplishment>> FindAllAccomplishmentsAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            // Null is passed for the custom headers, so the request goes out with only the headers
            // the client adds itself. ConfigureAwait(false) means the rest of this method does not
            // need to resume on the caller's synchronization context. The response object is
            // disposed when the using block ends, which releases the underlying HTTP request and
            // response messages. Returning Body is still valid at that point because it was
            // already deserialized into a plain object.
            using (var _result = await operations.FindAllAccomplishmentsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				// This can be null if the server sends no content. Callers must not assume a
				// non-null list.
				return _result.Body;
            }
        }

        /// <summary>
        /// The blocking form of the Apple sign-in. The body is passed on unchanged.
        /// </summary>
        public static AppleAuthResult SignInWithApple(this IWelritoAppRestClient operations, AppleUserCreationRequest body)
        {
            return operations.SignInWithAppleAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Logs the Apple Id user in with the given data. Creates the user, if not
        /// existent.
        /// </summary>
        public static async Task<AppleAuthResult> SignInWithAppleAsync(this IWelritoAppRestClient operations, AppleUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            // The request body is handed through as given. Any null check or validation happens in
            // the WithHttpMessagesAsync implementation, not here.
            using (var _result = await operations.SignInWithAppleWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// The refresh token is sent as the raw string body.
        /// </summary>
        public static AppleAuthResult RefreshAppleToken(this IWelritoAppRestClient operations, string body)
        {
            return operations.RefreshAppleTokenAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Refreshes the Apple token with the given refresh token.
        /// </summary>
        public static async Task<AppleAuthResult> RefreshAppleTokenAsync(this IWelritoAppRestClient operations, string body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.RefreshAppleTokenWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static AppStoreInstance GetMyAppStoreInstance(this IWelritoAppRestClient operations)
        {
            return operations.GetMyAppStoreInstanceAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get the currently authenticated app store.
        /// </summary>
        public static async Task<AppStoreInstance> GetMyAppStoreInstanceAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyAppStoreInstanceWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static AppVersionCheckResponse CheckAppVersion(this IWelritoAppRestClient operations)
        {
            return operations.CheckAppVersionAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Whether client needs to update to latest version.
        /// </summary>
        public static async Task<AppVersionCheckResponse> CheckAppVersionAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CheckAppVersionWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// The result is a list of lists, one inner list per group of path nodes. An outer or inner
        /// list can be empty. campaignPathMarker defaults to null and is forwarded as is.
        /// </summary>
        public static IList<IList<LearnPathNode>> GetMyLearnPathNodes(this IWelritoAppRestClient operations, string iso639Key, string campaignPathMarker = default)
        {
            return operations.GetMyLearnPathNodesAsync(iso639Key, campaignPathMarker).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns a list of learn path nodes for the currently authenticated user.
        /// </summary>
        public static async Task<IList<IList<LearnPathNode>>> GetMyLearnPathNodesAsync(this IWelritoAppRestClient operations, string iso639Key, string campaignPathMarker = default, CancellationToken cancellationToken = default)
        {
            // Null optional arguments are passed through unchanged. Whether a null value is left
            // out of the query is decided by the WithHttpMessagesAsync implementation.
            using (var _result = await operations.GetMyLearnPathNodesWithHttpMessagesAsync(iso639Key, campaignPathMarker, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static FlatLesson GetLessonById(this IWelritoAppRestClient operations, System.Guid lessonId)
        {
            return operations.GetLessonByIdAsync(lessonId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get a lesson flat for display in a course.
        /// </summary>
        public static async Task<FlatLesson> GetLessonByIdAsync(this IWelritoAppRestClient operations, System.Guid lessonId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetLessonByIdWithHttpMessagesAsync(lessonId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Per the server contract in the summary, an attempt does not count towards accomplishment
        /// unless the request asks for that result handling. The stored music XML is replaced
        /// whenever the new score is higher.
        /// </summary>
        public static ChallengeEntryResultResultCreationResponse CreateChallengeEntryResult(this IWelritoAppRestClient operations, ChallengeEntryResultCreationRequest body)
        {
            return operations.CreateChallengeEntryResultAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Create a challenge entry result entry for the currently authenticated user.
        /// 
        /// By default this doesn&apos;t count an attempt towards accomplishment,
        /// but it will unconditionally update the stored music xml if the
        /// newly obtained result has a bigger score.
        /// 
        /// Specify
        /// resultHandling=duringAccomplishmentProcessEvenIfNotPresentlyRelevant
        /// for the attempt to count towards accomplishment (although accomplishment-relevant attempts cannot be made for challenges).
        /// 
        /// </summary>
        public static async Task<ChallengeEntryResultResultCreationResponse> CreateChallengeEntryResultAsync(this IWelritoAppRestClient operations, ChallengeEntryResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CreateChallengeEntryResultWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<LeaderboardEntry> GetLeaderboardForChallengeEntry(this IWelritoAppRestClient operations, System.Guid challengeEntryId)
        {
            return operations.GetLeaderboardForChallengeEntryAsync(challengeEntryId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get the leaderboard for a given challenge entry (track within a challenge).
        /// </summary>
        public static async Task<IList<LeaderboardEntry>> GetLeaderboardForChallengeEntryAsync(this IWelritoAppRestClient operations, System.Guid challengeEntryId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetLeaderboardForChallengeEntryWithHttpMessagesAsync(challengeEntryId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<ChallengeLeaderboardEntry> GetLeaderboardForChallenge(this IWelritoAppRestClient operations, System.Guid challengeId)
        {
            return operations.GetLeaderboardForChallengeAsync(challengeId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get the leaderboard for the complete challenge.
        /// </summary>
        public static async Task<IList<ChallengeLeaderboardEntry>> GetLeaderboardForChallengeAsync(this IWelritoAppRestClient operations, System.Guid challengeId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetLeaderboardForChallengeWithHttpMessagesAsync(challengeId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<ChallengeEntryRankInfo> GetChallengeEntryRanks(this IWelritoAppRestClient operations, System.Guid challengeId)
        {
            return operations.GetChallengeEntryRanksAsync(challengeId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// By Challenge Id, get the rank infos for each challenge entry.
        /// </summary>
        public static async Task<IList<ChallengeEntryRankInfo>> GetChallengeEntryRanksAsync(this IWelritoAppRestClient operations, System.Guid challengeId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetChallengeEntryRanksWithHttpMessagesAsync(challengeId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<ChallengeEntryIdWithAccomplishment> FindChallengeEntryIdsWithAccomplishments(this IWelritoAppRestClient operations, System.Guid challengeId)
        {
            return operations.FindChallengeEntryIdsWithAccomplishmentsAsync(challengeId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns challenge entry ids with their account accomplishments instance for
        /// the currently autenticated user and then given
        /// challenge id
        /// Only the highest accomplishments in their challenge category are returned.
        /// </summary>
        public static async Task<IList<ChallengeEntryIdWithAccomplishment>> FindChallengeEntryIdsWithAccomplishmentsAsync(this IWelritoAppRestClient operations, System.Guid challengeId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.FindChallengeEntryIdsWithAccomplishmentsWithHttpMessagesAsync(challengeId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// When limit is null, no limit value is supplied by this wrapper, and the server's own
        /// default applies.
        /// </summary>
        public static IList<ChallengeWithRankInfo> GetAllChallengesWithRankInfo(this IWelritoAppRestClient operations, string userIdentifier, string instrumentGroupInternalName, int? limit = default)
        {
            return operations.GetAllChallengesWithRankInfoAsync(userIdentifier, instrumentGroupInternalName, limit).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Return all challenges with users overall rank from a tenant.
        /// </summary>
        public static async Task<IList<ChallengeWithRankInfo>> GetAllChallengesWithRankInfoAsync(this IWelritoAppRestClient operations, string userIdentifier, string instrumentGroupInternalName, int? limit = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetAllChallengesWithRankInfoWithHttpMessagesAsync(userIdentifier, instrumentGroupInternalName, limit, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static ChallengeWithNow FindMostRecentActiveChallengeByInstrumentGroup(this IWelritoAppRestClient operations)
        {
            return operations.FindMostRecentActiveChallengeByInstrumentGroupAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get the most recent challenge for a given instrument group.
        /// </summary>
        public static async Task<ChallengeWithNow> FindMostRecentActiveChallengeByInstrumentGroupAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.FindMostRecentActiveChallengeByInstrumentGroupWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static ChallengeWithNow FindChallengeById(this IWelritoAppRestClient operations, System.Guid challengeId)
        {
            return operations.FindChallengeByIdAsync(challengeId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Find a Challenge entity by its id
        /// </summary>
        public static async Task<ChallengeWithNow> FindChallengeByIdAsync(this IWelritoAppRestClient operations, System.Guid challengeId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.FindChallengeByIdWithHttpMessagesAsync(challengeId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static ConfigurationAndUserResponse GetConfigurationAndUser(this IWelritoAppRestClient operations, UserRequest body)
        {
            return operations.GetConfigurationAndUserAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns configuration info and info about the currently authenticated user.
        /// </summary>
        public static async Task<ConfigurationAndUserResponse> GetConfigurationAndUserAsync(this IWelritoAppRestClient operations, UserRequest body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetConfigurationAndUserWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static Device AssignAppCenterIdToCurrentUser(this IWelritoAppRestClient operations, System.Guid appCenterId, string iso639KeyLanguageCode)
        {
            return operations.AssignAppCenterIdToCurrentUserAsync(appCenterId, iso639KeyLanguageCode).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Assigns the App Center id to the currently authenticated user's device.
        /// Either creates a new device, if not already present, returns the
        /// new or already present device and assigns the authenticated user to it.
        /// </summary>
        public static async Task<Device> AssignAppCenterIdToCurrentUserAsync(this IWelritoAppRestClient operations, System.Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.AssignAppCenterIdToCurrentUserWithHttpMessagesAsync(appCenterId, iso639KeyLanguageCode, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// A void wrapper. Only success or an exception tells the caller anything, because there is
        /// no body to return.
        /// </summary>
        public static void RemoveCurrentUserFromDevice(this IWelritoAppRestClient operations, System.Guid appCenterId)
        {
            // The semicolon after this statement is an empty statement and has no effect. The same
            // is true of every blocking method here.
            operations.RemoveCurrentUserFromDeviceAsync(appCenterId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Removes the authenticated user from the device and invalidates relevant caches.
        /// Basically used right before signing out.
        /// </summary>
        public static async Task RemoveCurrentUserFromDeviceAsync(this IWelritoAppRestClient operations, System.Guid appCenterId, CancellationToken cancellationToken = default)
        {
            (await operations.RemoveCurrentUserFromDeviceWithHttpMessagesAsync(appCenterId, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
        /// The result is wrapped in an IntHolder rather than a bare int, so a missing body comes
        /// back as null instead of zero.
        /// </summary>
        public static IntHolder GetMaxLevelOfDifficultyCategories(this IWelritoAppRestClient operations)
        {
            return operations.GetMaxLevelOfDifficultyCategoriesAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Return the max amount of level difficulty categories from all available
        /// instruments.
        /// 
        /// </summary>
        public static async Task<IntHolder> GetMaxLevelOfDifficultyCategoriesAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMaxLevelOfDifficultyCategoriesWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// The list may contain null ids because the element type is Guid?. Per the summary, ids
        /// the user has no accomplishment for are absent from the result, so the result can be
        /// shorter than the input.
        /// </summary>
        public static IList<ExerciseIdWithAccomplishment> GetExerciseIdsWithAccomplishments(this IWelritoAppRestClient operations, IList<System.Guid?> body)
        {
            return operations.GetExerciseIdsWithAccomplishmentsAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns exercise ids witch their account accomplishments instance for
        /// each passed exercise, but only if the user has at least one
        /// accomplishment for the given exercise.
        /// Only the highest accomplishments in their exercise category are returned.
        /// 
        /// </summary>
        public static async Task<IList<ExerciseIdWithAccomplishment>> GetExerciseIdsWithAccomplishmentsAsync(this IWelritoAppRestClient operations, IList<System.Guid?> body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetExerciseIdsWithAccomplishmentsWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static ExerciseResultResultCreationResponse CreateExerciseResult(this IWelritoAppRestClient operations, ExerciseResultCreationRequest body)
        {
            return operations.CreateExerciseResultAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Create a challenge exercise entry for the currently authenticated user.
        /// By default this doesn&apos;t count an attempt towards accomplishment,
        /// but it will unconditionally update the stored music xml if the
        /// newly obtained result has a bigger score.
        /// 
        /// Specify
        /// resultHandling=duringAccomplishmentProcessEvenIfNotPresentlyRelevant for the
        /// attempt to count towards accomplishment.
        /// 
        /// </summary>
        public static async Task<ExerciseResultResultCreationResponse> CreateExerciseResultAsync(this IWelritoAppRestClient operations, ExerciseResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CreateExerciseResultWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<LeaderboardEntry> GetLeaderboardForExercise(this IWelritoAppRestClient operations, System.Guid exerciseId)
        {
            return operations.GetLeaderboardForExerciseAsync(exerciseId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get the leaderboard for a given exercise.
        /// </summary>
        public static async Task<IList<LeaderboardEntry>> GetLeaderboardForExerciseAsync(this IWelritoAppRestClient operations, System.Guid exerciseId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetLeaderboardForExerciseWithHttpMessagesAsync(exerciseId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<ExplanationIdWithFinishedInfo> GetExplanationIdsWithFinishedInfos(this IWelritoAppRestClient operations, IList<System.Guid?> body)
        {
            return operations.GetExplanationIdsWithFinishedInfosAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns explanations ids witch their finished infos for
        /// each passed explanation, but only if the user has finished/opened
        /// explanation.
        /// 
        /// </summary>
        public static async Task<IList<ExplanationIdWithFinishedInfo>> GetExplanationIdsWithFinishedInfosAsync(this IWelritoAppRestClient operations, IList<System.Guid?> body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetExplanationIdsWithFinishedInfosWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// operationId must be the same Guid for the start and the finish of one viewing. A fresh
        /// Guid per call would make the server treat the two posts as separate operations. When
        /// operationId is null, it is forwarded as null.
        /// </summary>
        public static ExplanationResult CreateExplanationResult(this IWelritoAppRestClient operations, System.Guid explanationId, System.Guid? operationId = default)
        {
            return operations.CreateExplanationResultAsync(explanationId, operationId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Create an explanation entry for the currently authenticated user.
        /// 
        /// The operation id needs a transient Guid for the operation of viewing this
        /// explanation. When the operation is over, POST again to /explanationResults with the same
        /// operation id as before, but with finishedProcessing set to true in the
        /// ExplanationResult body.
        /// 
        /// Since deep explanations can be viewed without an internet connection, we
        /// delay post-processing the explanationResult and accomplishment process
        /// until the user is online again!
        /// 
        /// </summary>
        public static async Task<ExplanationResult> CreateExplanationResultAsync(this IWelritoAppRestClient operations, System.Guid explanationId, System.Guid? operationId = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CreateExplanationResultWithHttpMessagesAsync(explanationId, operationId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// A null result is a normal outcome here: per the summary, it means the Facebook user does
        /// not exist. It is not an error.
        /// </summary>
        public static FacebookAuthResult GetFacebookUser(this IWelritoAppRestClient operations, string facebookAccessToken)
        {
            return operations.GetFacebookUserAsync(facebookAccessToken).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns a Facebook user when it exists. Returns&amp;#xA;null when the facebook user does not exists.
        /// </summary>
        public static async Task<FacebookAuthResult> GetFacebookUserAsync(this IWelritoAppRestClient operations, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetFacebookUserWithHttpMessagesAsync(facebookAccessToken, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static FacebookAuthResult CreateFacebookUser(this IWelritoAppRestClient operations, FacebookUserCreationRequest body)
        {
            return operations.CreateFacebookUserAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Create a user with the given data.
        /// 
        /// </summary>
        public static async Task<FacebookAuthResult> CreateFacebookUserAsync(this IWelritoAppRestClient operations, FacebookUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CreateFacebookUserWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static FacebookAuthResult UpdateFacebookUser(this IWelritoAppRestClient operations, FacebookUserUpdateRequest body)
        {
            return operations.UpdateFacebookUserAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Update the Facebook user with the current user data.
        /// 
        /// </summary>
        public static async Task<FacebookAuthResult> UpdateFacebookUserAsync(this IWelritoAppRestClient operations, FacebookUserUpdateRequest body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.UpdateFacebookUserWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// A false value in the BoolHolder means the song was already a favourite. It is not a
        /// failure, so adding the same song twice is harmless.
        /// </summary>
        public static BoolHolder AssignFavoriteSongToUser(this IWelritoAppRestClient operations, System.Guid generalTrackId)
        {
            return operations.AssignFavoriteSongToUserAsync(generalTrackId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Assigns a song to the authenticated user&apos;s favorites.
        /// (Returns false if already present.)
        /// </summary>
        public static async Task<BoolHolder> AssignFavoriteSongToUserAsync(this IWelritoAppRestClient operations, System.Guid generalTrackId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.AssignFavoriteSongToUserWithHttpMessagesAsync(generalTrackId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// A false value means the song was not a favourite. Removing a song twice is harmless.
        /// </summary>
        public static BoolHolder RemoveFavoriteSongFromUser(this IWelritoAppRestClient operations, System.Guid generalTrackId)
        {
            return operations.RemoveFavoriteSongFromUserAsync(generalTrackId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Removed a song from the authenticated user&apos;s favorites.
        /// (Returns false if not present.)
        /// </summary>
        public static async Task<BoolHolder> RemoveFavoriteSongFromUserAsync(this IWelritoAppRestClient operations, System.Guid generalTrackId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.RemoveFavoriteSongFromUserWithHttpMessagesAsync(generalTrackId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<GeneralTrack> GetMyFavoriteSongs(this IWelritoAppRestClient operations, int? limit = default)
        {
            return operations.GetMyFavoriteSongsAsync(limit).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// List the users favorite songs, sorted by title.
        /// </summary>
        public static async Task<IList<GeneralTrack>> GetMyFavoriteSongsAsync(this IWelritoAppRestClient operations, int? limit = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyFavoriteSongsWithHttpMessagesAsync(limit, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// fellowshipSource is sent alongside the id list. The returned fellowships describe what
        /// the server recorded, which may differ in count from the ids sent.
        /// </summary>
        public static IList<Fellowship> FollowUsers(this IWelritoAppRestClient operations, IList<System.Guid?> body, string fellowshipSource)
        {
            return operations.FollowUsersAsync(body, fellowshipSource).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Follow multiple existing leaders by their ids on behalf of the current
        /// user.
        /// </summary>
        public static async Task<IList<Fellowship>> FollowUsersAsync(this IWelritoAppRestClient operations, IList<System.Guid?> body, string fellowshipSource, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.FollowUsersWithHttpMessagesAsync(body, fellowshipSource, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// There is no result body, so the caller cannot tell which of the given ids were actually
        /// followed before.
        /// </summary>
        public static void UnfollowUsers(this IWelritoAppRestClient operations, IList<System.Guid?> body)
        {
            operations.UnfollowUsersAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Stop following leaders.
        /// </summary>
        public static async Task UnfollowUsersAsync(this IWelritoAppRestClient operations, IList<System.Guid?> body, CancellationToken cancellationToken = default)
        {
            (await operations.UnfollowUsersWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
        /// When limit is null, the server's default amount applies.
        /// </summary>
        public static IList<User> GetMyFollowers(this IWelritoAppRestClient operations, int? limit = default)
        {
            return operations.GetMyFollowersAsync(limit).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns a list of users that follow the current user.
        /// </summary>
        public static async Task<IList<User>> GetMyFollowersAsync(this IWelritoAppRestClient operations, int? limit = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyFollowersWithHttpMessagesAsync(limit, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Check if the current user follows some leader.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Use followings endpoint.
        /// </remarks>
        public static BoolHolder DoIFollow(this IWelritoAppRestClient operations, System.Guid leaderId)
        {
            return operations.DoIFollowAsync(leaderId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Check if the current user follows some leader.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Use followings endpoint.
        /// </remarks>
        public static async Task<BoolHolder> DoIFollowAsync(this IWelritoAppRestClient operations, System.Guid leaderId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.DoIFollowWithHttpMessagesAsync(leaderId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Returns a list of users that the current user follows.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Use followings endpoint.
        /// </remarks>
        public static IList<User> GetMyLeaders(this IWelritoAppRestClient operations, int? limit = default)
        {
            return operations.GetMyLeadersAsync(limit).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns a list of users that the current user follows.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Use followings endpoint.
        /// </remarks>
        public static async Task<IList<User>> GetMyLeadersAsync(this IWelritoAppRestClient operations, int? limit = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyLeadersWithHttpMessagesAsync(limit, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static GeneralTrackResultResultCreationResponse CreateGeneralTrackResult(this IWelritoAppRestClient operations, GeneralTrackResultCreationRequest body)
        {
            return operations.CreateGeneralTrackResultAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Create a song entry result for the currently authenticated user.
        /// 
        /// By default this result does not count an attempt
        /// towards accomplishment, but it will unconditionally update
        /// the stored music xml if the newly obtained result
        /// has a bigger score.
        /// 
        /// Specify
        /// resultHandling=duringAccomplishmentProcessEvenIfNotPresentlyRelevant
        /// for the attempt to count towards accomplishment.
        /// </summary>
        public static async Task<GeneralTrackResultResultCreationResponse> CreateGeneralTrackResultAsync(this IWelritoAppRestClient operations, GeneralTrackResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CreateGeneralTrackResultWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<GeneralTrackIdWithAccomplishment> GetGeneralTrackIdsWithAccomplishments(this IWelritoAppRestClient operations, IList<System.Guid?> body)
        {
            return operations.GetGeneralTrackIdsWithAccomplishmentsAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns general track ids witch their account accomplishments instance for
        /// each passed general track, but only if the user has at least one
        /// accomplishment for the given track.
        /// Only the highest accomplishments in their exercise category are returned.
        /// 
        /// </summary>
        public static async Task<IList<GeneralTrackIdWithAccomplishment>> GetGeneralTrackIdsWithAccomplishmentsAsync(this IWelritoAppRestClient operations, IList<System.Guid?> body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetGeneralTrackIdsWithAccomplishmentsWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<LeaderboardEntry> GetLeaderboardForGeneralTrack(this IWelritoAppRestClient operations, System.Guid generalTrackId)
        {
            return operations.GetLeaderboardForGeneralTrackAsync(generalTrackId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get the leaderboard for a given general track.
        /// </summary>
        public static async Task<IList<LeaderboardEntry>> GetLeaderboardForGeneralTrackAsync(this IWelritoAppRestClient operations, System.Guid generalTrackId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetLeaderboardForGeneralTrackWithHttpMessagesAsync(generalTrackId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// The returned string is a template, not a finished URI. Its placeholders have to be
        /// filled in before use.
        /// </summary>
        public static StringHolder GetReadonlyMusicXmlUriTemplate(this IWelritoAppRestClient operations)
        {
            return operations.GetReadonlyMusicXmlUriTemplateAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns a template definition for Music XML data URIs pointing to the readonly
        /// storage instance of an app store.
        /// 
        /// Docs of the data URI spec: https://tools.ietf.org/html/rfc2397
        /// </summary>
        public static async Task<StringHolder> GetReadonlyMusicXmlUriTemplateAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetReadonlyMusicXmlUriTemplateWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Per the summary, the order of the returned tracks is not defined. Sort them on the
        /// client if order matters.
        /// </summary>
        public static IList<GeneralTrack> GetGeneralTracksByPlaylistName(this IWelritoAppRestClient operations, string playlistInternalName)
        {
            return operations.GetGeneralTracksByPlaylistNameAsync(playlistInternalName).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns an unordered list of general tracks that are within the
        /// given playlist.
        /// </summary>
        public static async Task<IList<GeneralTrack>> GetGeneralTracksByPlaylistNameAsync(this IWelritoAppRestClient operations, string playlistInternalName, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetGeneralTracksByPlaylistNameWithHttpMessagesAsync(playlistInternalName, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<GeneralTrackSearchResult> SearchGeneralTracks(this IWelritoAppRestClient operations, string iso639KeyLanguageCode, string searchTerm)
        {
            return operations.SearchGeneralTracksAsync(iso639KeyLanguageCode, searchTerm).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Full text search on general tracks for a given language.
        /// </summary>
        public static async Task<IList<GeneralTrackSearchResult>> SearchGeneralTracksAsync(this IWelritoAppRestClient operations, string iso639KeyLanguageCode, string searchTerm, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.SearchGeneralTracksWithHttpMessagesAsync(iso639KeyLanguageCode, searchTerm, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static GeneralTrack GetGeneralTrackById(this IWelritoAppRestClient operations, System.Guid id)
        {
            return operations.GetGeneralTrackByIdAsync(id).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns a general track by id.
        /// </summary>
        public static async Task<GeneralTrack> GetGeneralTrackByIdAsync(this IWelritoAppRestClient operations, System.Guid id, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetGeneralTrackByIdWithHttpMessagesAsync(id, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<InstrumentGroup> GetAllInstrumentGroups(this IWelritoAppRestClient operations)
        {
            return operations.GetAllInstrumentGroupsAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get all instrument groups, which are a set of instruments for a specific
        /// category.
        /// </summary>
        public static async Task<IList<InstrumentGroup>> GetAllInstrumentGroupsAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetAllInstrumentGroupsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static LessonProgressInfo GetLessonProgress(this IWelritoAppRestClient operations, System.Guid lessonId)
        {
            return operations.GetLessonProgressAsync(lessonId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Find the currently authenticated user&apos;s progress on the given lesson.
        /// </summary>
        public static async Task<LessonProgressInfo> GetLessonProgressAsync(this IWelritoAppRestClient operations, System.Guid lessonId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetLessonProgressWithHttpMessagesAsync(lessonId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<LessonProgressInfo> GetProgressForAllLessons(this IWelritoAppRestClient operations, string campaignPathMarker = default)
        {
            return operations.GetProgressForAllLessonsAsync(campaignPathMarker).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get all lesson progresses for the currently authenticated user.
        /// </summary>
        public static async Task<IList<LessonProgressInfo>> GetProgressForAllLessonsAsync(this IWelritoAppRestClient operations, string campaignPathMarker = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetProgressForAllLessonsWithHttpMessagesAsync(campaignPathMarker, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<LevelEntryIdWithAccomplishment> FindLevelEntryIdsWithAccomplishments(this IWelritoAppRestClient operations)
        {
            return operations.FindLevelEntryIdsWithAccomplishmentsAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns level entry ids with their account accomplishments instance for
        /// the currently autenticated user.
        /// Only the highest accomplishments in their level category are returned.
        /// </summary>
        public static async Task<IList<LevelEntryIdWithAccomplishment>> FindLevelEntryIdsWithAccomplishmentsAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.FindLevelEntryIdsWithAccomplishmentsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Per the summary, the server returns the entries sorted ascending by sort index.
        /// </summary>
        public static IList<LevelEntry> FindLevelEntriesByInstrumentGroupId(this IWelritoAppRestClient operations, System.Guid instrumentGroupId)
        {
            return operations.FindLevelEntriesByInstrumentGroupIdAsync(instrumentGroupId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Find level entries by a given instrument group id and order it ascending by
        /// sort index.
        /// </summary>
        public static async Task<IList<LevelEntry>> FindLevelEntriesByInstrumentGroupIdAsync(this IWelritoAppRestClient operations, System.Guid instrumentGroupId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.FindLevelEntriesByInstrumentGroupIdWithHttpMessagesAsync(instrumentGroupId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static LevelEntryResultResultCreationResponse CreateLevelEntryResult(this IWelritoAppRestClient operations, LevelEntryResultCreationRequest body)
        {
            return operations.CreateLevelEntryResultAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Create a level entry entry for the currently authenticated user.
        /// 
        /// By default this doesn&apos;t count an attempt towards accomplishment,
        /// but it will unconditionally update the stored music xml if the
        /// newly obtained result has a bigger score.
        /// 
        /// Specify
        /// resultHandling=duringAccomplishmentProcessEvenIfNotPresentlyRelevant
        /// for the attempt to count towards accomplishment.
        /// 
        /// </summary>
        public static async Task<LevelEntryResultResultCreationResponse> CreateLevelEntryResultAsync(this IWelritoAppRestClient operations, LevelEntryResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CreateLevelEntryResultWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<LeaderboardEntry> GetLeaderboardForLevelEntry(this IWelritoAppRestClient operations, System.Guid levelEntryId)
        {
            return operations.GetLeaderboardForLevelEntryAsync(levelEntryId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Get the leaderboard for a given level entry.
        /// </summary>
        public static async Task<IList<LeaderboardEntry>> GetLeaderboardForLevelEntryAsync(this IWelritoAppRestClient operations, System.Guid levelEntryId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetLeaderboardForLevelEntryWithHttpMessagesAsync(levelEntryId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<ClientPlaylistGroup> GetAllPlaylistGroups(this IWelritoAppRestClient operations)
        {
            return operations.GetAllPlaylistGroupsAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Fetch all playlist groups of a tenant.
        /// 
        /// Doesn&apos;t return any playlists, which
        /// are still calculated by the server.
        /// </summary>
        public static async Task<IList<ClientPlaylistGroup>> GetAllPlaylistGroupsAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetAllPlaylistGroupsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// The list of internal names is sent as the request body. The result may hold fewer
        /// playlists than the names sent.
        /// </summary>
        public static IList<ClientPlaylistWithGeneralTracks> GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames(this IWelritoAppRestClient operations, IList<string> body)
        {
            return operations.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Fetch all playlists of a tenant with songs included.
        /// </summary>
        public static async Task<IList<ClientPlaylistWithGeneralTracks>> GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesAsync(this IWelritoAppRestClient operations, IList<string> body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// notificationHubRegistrationId is optional. When it is null, it is forwarded as null.
        /// </summary>
        public static PushRegistrationInfo RegisterForAzureNotificationHub(this IWelritoAppRestClient operations, System.Guid appCenterId, string pushToken, string notificationHubRegistrationId = default)
        {
            return operations.RegisterForAzureNotificationHubAsync(appCenterId, pushToken, notificationHubRegistrationId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Registers a notification hub registration and add it to the device and
        /// the active user.
        /// </summary>
        public static async Task<PushRegistrationInfo> RegisterForAzureNotificationHubAsync(this IWelritoAppRestClient operations, System.Guid appCenterId, string pushToken, string notificationHubRegistrationId = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.RegisterForAzureNotificationHubWithHttpMessagesAsync(appCenterId, pushToken, notificationHubRegistrationId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static Configuration GetPublicConfiguration(this IWelritoAppRestClient operations)
        {
            return operations.GetPublicConfigurationAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns configuration info without user.
        /// </summary>
        public static async Task<Configuration> GetPublicConfigurationAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetPublicConfigurationWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Nothing is returned. The device id is the appCenterId the caller supplied.
        /// </summary>
        public static void CreateDeviceWithoutUser(this IWelritoAppRestClient operations, System.Guid appCenterId, string iso639KeyLanguageCode)
        {
            operations.CreateDeviceWithoutUserAsync(appCenterId, iso639KeyLanguageCode).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Creates a device without a user assigned.
        /// </summary>
        public static async Task CreateDeviceWithoutUserAsync(this IWelritoAppRestClient operations, System.Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default)
        {
            (await operations.CreateDeviceWithoutUserWithHttpMessagesAsync(appCenterId, iso639KeyLanguageCode, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        public static FacebookUserInfoFacebookDelegationResult GetMyFacebookUserInfo(this IWelritoAppRestClient operations, string facebookAccessToken)
        {
            return operations.GetMyFacebookUserInfoAsync(facebookAccessToken).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns Facebook user
        /// </summary>
        public static async Task<FacebookUserInfoFacebookDelegationResult> GetMyFacebookUserInfoAsync(this IWelritoAppRestClient operations, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyFacebookUserInfoWithHttpMessagesAsync(facebookAccessToken, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static StringFacebookDelegationResult GetMyFacebookName(this IWelritoAppRestClient operations, string facebookAccessToken)
        {
            return operations.GetMyFacebookNameAsync(facebookAccessToken).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns the name of the logged in Facebook user
        /// </summary>
        public static async Task<StringFacebookDelegationResult> GetMyFacebookNameAsync(this IWelritoAppRestClient operations, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyFacebookNameWithHttpMessagesAsync(facebookAccessToken, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static FacebookFriendIEnumerableFacebookDelegationResult GetMyFacebookFriends(this IWelritoAppRestClient operations, string facebookAccessToken)
        {
            return operations.GetMyFacebookFriendsAsync(facebookAccessToken).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns friends of the logged in Facebook user
        /// </summary>
        public static async Task<FacebookFriendIEnumerableFacebookDelegationResult> GetMyFacebookFriendsAsync(this IWelritoAppRestClient operations, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyFacebookFriendsWithHttpMessagesAsync(facebookAccessToken, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static FacebookPermissionIEnumerableFacebookDelegationResult GetMyFacebookPermissions(this IWelritoAppRestClient operations, string facebookAccessToken)
        {
            return operations.GetMyFacebookPermissionsAsync(facebookAccessToken).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns permissions of the logged in Facebook user
        /// </summary>
        public static async Task<FacebookPermissionIEnumerableFacebookDelegationResult> GetMyFacebookPermissionsAsync(this IWelritoAppRestClient operations, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetMyFacebookPermissionsWithHttpMessagesAsync(facebookAccessToken, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<PublicInstrument> GetInstruments(this IWelritoAppRestClient operations)
        {
            return operations.GetInstrumentsAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Fetch all available instruments.
        /// </summary>
        public static async Task<IList<PublicInstrument>> GetInstrumentsAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetInstrumentsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Suggests a user nickname.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Currently disabled on server.
        /// </remarks>
        public static StringHolder SuggestNewUserNickname(this IWelritoAppRestClient operations)
        {
            return operations.SuggestNewUserNicknameAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Suggests a user nickname.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Currently disabled on server.
        /// </remarks>
        public static async Task<StringHolder> SuggestNewUserNicknameAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.SuggestNewUserNicknameWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Register or find an anonymous user of a device in the database.
        /// </summary>
        public static AnonymousAuthResult CreateOrGetAnonymousUser(this IWelritoAppRestClient operations, System.Guid appCenterId, string iso639KeyLanguageCode, string referrer = default, string goal = default, string experience = default, System.DateTime? remindAt = default, bool? instrumentAvailableDuringOnboarding = default)
        {
            // All optional onboarding fields are forwarded as is, including null. remindAt is
            // serialized by the client as a DateTime value.
            return operations.CreateOrGetAnonymousUserAsync(appCenterId, iso639KeyLanguageCode, referrer, goal, experience, remindAt, instrumentAvailableDuringOnboarding).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Register or find an anonymous user of a device in the database.
        /// </summary>
        public static async Task<AnonymousAuthResult> CreateOrGetAnonymousUserAsync(this IWelritoAppRestClient operations, System.Guid appCenterId, string iso639KeyLanguageCode, string referrer = default, string goal = default, string experience = default, System.DateTime? remindAt = default, bool? instrumentAvailableDuringOnboarding = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.CreateOrGetAnonymousUserWithHttpMessagesAsync(appCenterId, iso639KeyLanguageCode, referrer, goal, experience, remindAt, instrumentAvailableDuringOnboarding, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Both the current JWT and the anonymous refresh token are needed for this call.
        /// </summary>
        public static AnonymousAuthResult RefreshAnonymousJwt(this IWelritoAppRestClient operations, string jwt, string anonymousRefreshToken)
        {
            return operations.RefreshAnonymousJwtAsync(jwt, anonymousRefreshToken).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Refreshes the an anonymous jwt when still valid and returns it.
        /// </summary>
        public static async Task<AnonymousAuthResult> RefreshAnonymousJwtAsync(this IWelritoAppRestClient operations, string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.RefreshAnonymousJwtWithHttpMessagesAsync(jwt, anonymousRefreshToken, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Nothing is returned. A failed registration shows up only as an exception from the
        /// awaited call.
        /// </summary>
        public static void CreateSubscription(this IWelritoAppRestClient operations, SubscriptionCreationRequest body)
        {
            operations.CreateSubscriptionAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Register or update a subscription instance and add it to any user
        /// be the original transaction id,
        /// if any user is already associated to that subscription.
        /// </summary>
        public static async Task CreateSubscriptionAsync(this IWelritoAppRestClient operations, SubscriptionCreationRequest body, CancellationToken cancellationToken = default)
        {
            (await operations.CreateSubscriptionWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        public static BoolHolder RestoreSubscriptions(this IWelritoAppRestClient operations, IList<SubscriptionRestoreInfo> body)
        {
            return operations.RestoreSubscriptionsAsync(body).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Restore subscriptions of someones user by their
        /// original transactionsIds and given receipt data.
        /// </summary>
        public static async Task<BoolHolder> RestoreSubscriptionsAsync(this IWelritoAppRestClient operations, IList<SubscriptionRestoreInfo> body, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.RestoreSubscriptionsWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// The nickname travels in a StringHolder body, while userId identifies the user to update.
        /// </summary>
        public static User UpdateUserNickname(this IWelritoAppRestClient operations, StringHolder body, System.Guid userId)
        {
            return operations.UpdateUserNicknameAsync(body, userId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Update the nickname of a user.
        /// </summary>
        public static async Task<User> UpdateUserNicknameAsync(this IWelritoAppRestClient operations, StringHolder body, System.Guid userId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.UpdateUserNicknameWithHttpMessagesAsync(body, userId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// When nickname is null, it is forwarded as null.
        /// </summary>
        public static BoolHolder IsUserNicknamePresent(this IWelritoAppRestClient operations, string nickname = default)
        {
            return operations.IsUserNicknamePresentAsync(nickname).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Checks if the nickname is already present.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Currently disabled on server.
        /// </remarks>
        public static async Task<BoolHolder> IsUserNicknamePresentAsync(this IWelritoAppRestClient operations, string nickname = default, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.IsUserNicknamePresentWithHttpMessagesAsync(nickname, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static UserPremiumInfo GetUserPremiumInfo(this IWelritoAppRestClient operations)
        {
            return operations.GetUserPremiumInfoAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns the user&apos;s premium info.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Currently disabled on server.
        /// </remarks>
        public static async Task<UserPremiumInfo> GetUserPremiumInfoAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetUserPremiumInfoWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static IList<User> GetUsersForFellowshipRequests(this IWelritoAppRestClient operations, IList<FellowshipRequest> body, string userFacebookName)
        {
            return operations.GetUsersForFellowshipRequestsAsync(body, userFacebookName).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns a list of users with secret backup friend or the
        /// leader of the given friend request.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Use followings endpoint instead.
        /// </remarks>
        public static async Task<IList<User>> GetUsersForFellowshipRequestsAsync(this IWelritoAppRestClient operations, IList<FellowshipRequest> body, string userFacebookName, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetUsersForFellowshipRequestsWithHttpMessagesAsync(body, userFacebookName, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static User UpdateFacebookIdForAuth0User(this IWelritoAppRestClient operations, System.Guid userId, string facebookAccessToken)
        {
            return operations.UpdateFacebookIdForAuth0UserAsync(userId, facebookAccessToken).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Update the facebook id of a user with password authentication and returns
        /// all users updated.
        /// </summary>
        public static async Task<User> UpdateFacebookIdForAuth0UserAsync(this IWelritoAppRestClient operations, System.Guid userId, string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.UpdateFacebookIdForAuth0UserWithHttpMessagesAsync(userId, facebookAccessToken, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static PictureUrls PrepareUserPictureUpdate(this IWelritoAppRestClient operations)
        {
            return operations.PrepareUserPictureUpdateAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Prepares urls for performing an user picture update.
        /// </summary>
        public static async Task<PictureUrls> PrepareUserPictureUpdateAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.PrepareUserPictureUpdateWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static User UpdateUserPictureUrl(this IWelritoAppRestClient operations, string userPictureUrl)
        {
            return operations.UpdateUserPictureUrlAsync(userPictureUrl).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Updates the current user profile picture.
        /// </summary>
        public static async Task<User> UpdateUserPictureUrlAsync(this IWelritoAppRestClient operations, string userPictureUrl, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.UpdateUserPictureUrlWithHttpMessagesAsync(userPictureUrl, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static BoolHolder IsUserPremium(this IWelritoAppRestClient operations)
        {
            return operations.IsUserPremiumAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Return boolean if the given user is premium.
        /// </summary>
        /// <remarks>
        /// DEPRECATED Currently disabled on server.
        /// </remarks>
        public static async Task<BoolHolder> IsUserPremiumAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.IsUserPremiumWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Per the summary, the server returns at most ten results, so this is not a full listing.
        /// </summary>
        public static IList<UserSearchResult> SearchUsers(this IWelritoAppRestClient operations, string searchTerm)
        {
            return operations.SearchUsersAsync(searchTerm).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Search for users by most prominent identifier.
        /// Returns a maximum of ten items.
        /// </summary>
        public static async Task<IList<UserSearchResult>> SearchUsersAsync(this IWelritoAppRestClient operations, string searchTerm, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.SearchUsersWithHttpMessagesAsync(searchTerm, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        /// <summary>
        /// Clears only the user cache on the server. Local state in the app is not touched.
        /// </summary>
        public static void InvalidateUserCache(this IWelritoAppRestClient operations)
        {
            operations.InvalidateUserCacheAsync().GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Invalidates the user cache of the currently authenticated user.
        /// </summary>
        public static async Task InvalidateUserCacheAsync(this IWelritoAppRestClient operations, CancellationToken cancellationToken = default)
        {
            (await operations.InvalidateUserCacheWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
        /// Sends the new flag and returns the updated user as the server now stores it.
        /// </summary>
        public static User UpdateHasNewsletter(this IWelritoAppRestClient operations, bool hasNewsletter)
        {
            return operations.UpdateHasNewsletterAsync(hasNewsletter).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Update subscription setting to the app&apos;s newsletter.
        /// </summary>
        public static async Task<User> UpdateHasNewsletterAsync(this IWelritoAppRestClient operations, bool hasNewsletter, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.UpdateHasNewsletterWithHttpMessagesAsync(hasNewsletter, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

        public static UserStats GetUserStats(this IWelritoAppRestClient operations, System.Guid userId)
        {
            return operations.GetUserStatsAsync(userId).GetAwaiter().GetResult(); ;
        }

        /// <summary>
        /// Returns user stats for stats of level, challenges, etc.
        /// </summary>
        public static async Task<UserStats> GetUserStatsAsync(this IWelritoAppRestClient operations, System.Guid userId, CancellationToken cancellationToken = default)
        {
            using (var _result = await operations.GetUserStatsWithHttpMessagesAsync(userId, null, cancellationToken).ConfigureAwait(false)) {
				return _result.Body;
            }
        }

    }
}
