// Own missing logic of the REST client: the request builder behind TaltatraClient (every TaltatraClient.X call
// forwards to RestClient.X here). Wire convention (shared with stubs/Welrito.Backend):
// - path {endpoint}/v3.0/{Operation}, the operation being the scope name "TaltatraClient.{Operation}";
// - scalar parameters in the query string under their parameter names, left out when null
//   (Guid "D", DateTimeOffset "O", bool true/false);
// - a body parameter as the JSON request body (Content-Type application/json): a model as its own
//   writer writes it, a collection as a JSON array, a string as a JSON string;
// - 2xx: the JSON response body read by the model's Deserialize method (no body or JSON null gives
//   no value); any other status raises RequestFailedException, except a 401 on the refresh
//   operations marked below, which returns a response without a value (the app signs out on it);
//   a 204 on the operations marked below raises RequestFailedException (no challenge found).
// Every request says Accept: application/json; the pipeline adds the bearer token and app headers.
//
// | Operation                                               | Verb   | Query (name:type)                                                                                                    | Body (JSON)                         | Response (200 JSON)                                     |
// |---------------------------------------------------------|--------|----------------------------------------------------------------------------------------------------------------------|-------------------------------------|---------------------------------------------------------|
// | AddInstrumentGroupToNotificationHub                     | POST   | registrationId:string, instrumentGroupInternalName:string                                                            | -                                   | (none: 204)                                             |
// | AssignAppCenterIdToCurrentUser                          | POST   | appCenterId:Guid, iso639KeyLanguageCode:string                                                                       | -                                   | ClientDevice                                            |
// | AssignFavoriteGeneralTrackGroupToUser                   | POST   | generalTrackGroupId:Guid                                                                                             | -                                   | BoolHolder                                              |
// | AssignFavoriteSongToUser                                | POST   | generalTrackId:Guid                                                                                                  | -                                   | BoolHolder                                              |
// | CheckAppVersion                                         | GET    | -                                                                                                                    | -                                   | AppVersionCheckResponse                                 |
// | CheckAssistantStatus                                    | GET    | runId:string                                                                                                         | -                                   | TeacherChatAssistantResponse                            |
// | CreateChallengeEntryResult                              | POST   | -                                                                                                                    | ChallengeEntryResultCreationRequest | ClientChallengeEntryResultClientResultCreationResponse  |
// | CreateDeviceWithoutUser                                 | POST   | appCenterId:Guid, iso639KeyLanguageCode:string                                                                       | -                                   | (none: 204)                                             |
// | CreateExerciseResult                                    | POST   | -                                                                                                                    | ExerciseResultCreationRequest       | ClientExerciseResultClientResultCreationResponse        |
// | CreateExplanationResult                                 | POST   | explanationId:Guid, operationId:Guid?                                                                                | -                                   | (none: 204)                                             |
// | CreateFacebookUser                                      | POST   | -                                                                                                                    | FacebookUserCreationRequest         | FacebookAuthResult                                      |
// | CreateGeneralTrackResult                                | POST   | -                                                                                                                    | GeneralTrackResultCreationRequest   | ClientGeneralTrackResultClientResultCreationResponse    |
// | CreateLevelEntryResult                                  | POST   | -                                                                                                                    | LevelEntryResultCreationRequest     | ClientLevelEntryResultClientResultCreationResponse      |
// | CreateOrGetAnonymousUser                                | POST   | -                                                                                                                    | AnonymousUserCreationRequest        | AnonymousAuthResult                                     |
// | CreateSubscription                                      | POST   | -                                                                                                                    | SubscriptionCreationRequest         | (none: 204)                                             |
// | CreateZendeskTicket                                     | POST   | -                                                                                                                    | ZendeskTicketCreationRequest        | (none: 204)                                             |
// | DeleteUser                                              | DELETE | facebookAccessToken:string                                                                                           | -                                   | (none: 204)                                             |
// | DoIFollow                                               | GET    | leaderId:Guid                                                                                                        | -                                   | BoolHolder                                              |
// | FindAllAccomplishments                                  | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientAccomplishment>                     |
// | FindChallengeById                                       | GET    | challengeId:Guid                                                                                                     | -                                   | ClientChallengeWithNow ; 204 -> throws                  |
// | FindChallengeEntryIdsWithAccomplishments                | GET    | challengeId:Guid                                                                                                     | -                                   | IReadOnlyList<ChallengeEntryIdWithClientAccomplishment> |
// | FindLevelEntriesByInstrumentGroupId                     | GET    | instrumentGroupId:Guid                                                                                               | -                                   | IReadOnlyList<ClientLevelEntry>                         |
// | FindLevelEntryIdsWithAccomplishments                    | GET    | -                                                                                                                    | -                                   | IReadOnlyList<LevelEntryIdWithClientAccomplishment>     |
// | FindMostRecentActiveChallengeByInstrumentGroup          | GET    | -                                                                                                                    | -                                   | ClientChallengeWithNow ; 204 -> throws                  |
// | FollowUsers                                             | POST   | fellowshipSource:string                                                                                              | IEnumerable<Guid>                   | IReadOnlyList<Fellowship>                               |
// | GetActiveSpecialOffer                                   | GET    | -                                                                                                                    | -                                   | ClientPublicSpecialOffer                                |
// | GetAllChallengesWithRankInfo                            | GET    | userIdentifier:string, instrumentGroupInternalName:string, limit:int?                                                | -                                   | IReadOnlyList<ClientChallengeWithRankInfo>              |
// | GetAllInstrumentGroups                                  | GET    | -                                                                                                                    | -                                   | IReadOnlyList<InstrumentGroup>                          |
// | GetAllPlaylistGroups                                    | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientPlaylistGroup>                      |
// | GetAllPlaylistsWithGeneralTrackGroups                   | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientGeneralTrackGroupPlaylist>          |
// | GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames | POST   | -                                                                                                                    | IEnumerable<string>                 | IReadOnlyList<ClientPlaylistWithClientGeneralTracks>    |
// | GetChallengeEntryRanks                                  | GET    | challengeId:Guid                                                                                                     | -                                   | IReadOnlyList<ChallengeEntryRankInfo>                   |
// | GetConfigurationAndUser                                 | POST   | -                                                                                                                    | UserRequest                         | ConfigurationAndUserResponse                            |
// | GetExerciseIdsWithAccomplishments                       | POST   | -                                                                                                                    | IEnumerable<Guid>                   | IReadOnlyList<ExerciseIdWithClientAccomplishment>       |
// | GetExplanationIdsWithFinishedInfos                      | POST   | -                                                                                                                    | IEnumerable<Guid>                   | IReadOnlyList<ExplanationIdWithFinishedInfo>            |
// | GetFacebookUser                                         | GET    | facebookAccessToken:string                                                                                           | -                                   | FacebookAuthResult                                      |
// | GetFollowersAndLeadersInfo                              | GET    | userIdentifier:string                                                                                                | -                                   | FollowersAndLeadersInfo                                 |
// | GetForteCollaborationUrl                                | GET    | -                                                                                                                    | -                                   | StringHolder                                            |
// | GetFriendReferralUrl                                    | GET    | -                                                                                                                    | -                                   | StringHolder                                            |
// | GetGeneralTrackById                                     | GET    | id:Guid                                                                                                              | -                                   | ClientGeneralTrack                                      |
// | GetGeneralTrackIdsWithAccomplishments                   | POST   | -                                                                                                                    | IEnumerable<Guid>                   | IReadOnlyList<GeneralTrackIdWithClientAccomplishment>   |
// | GetGeneralTracksByPlaylistName                          | GET    | playlistInternalName:string                                                                                          | -                                   | IReadOnlyList<ClientGeneralTrack>                       |
// | GetInstrumentById                                       | GET    | instrumentId:Guid                                                                                                    | -                                   | ClientPublicInstrument                                  |
// | GetInstruments                                          | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientPublicInstrument>                   |
// | GetLeaderboardForChallenge                              | GET    | challengeId:Guid                                                                                                     | -                                   | IReadOnlyList<ChallengeLeaderboardEntry>                |
// | GetLeaderboardForChallengeEntry                         | GET    | challengeEntryId:Guid                                                                                                | -                                   | IReadOnlyList<LeaderboardEntry>                         |
// | GetLeaderboardForExercise                               | GET    | exerciseId:Guid                                                                                                      | -                                   | IReadOnlyList<LeaderboardEntry>                         |
// | GetLeaderboardForGeneralTrack                           | GET    | generalTrackId:Guid                                                                                                  | -                                   | IReadOnlyList<LeaderboardEntry>                         |
// | GetLeaderboardForLevelEntry                             | GET    | levelEntryId:Guid                                                                                                    | -                                   | IReadOnlyList<LeaderboardEntry>                         |
// | GetLessonById                                           | GET    | lessonId:Guid                                                                                                        | -                                   | ClientFlatLesson                                        |
// | GetLessonProgress                                       | GET    | lessonId:Guid                                                                                                        | -                                   | LessonProgressInfo                                      |
// | GetMaxLevelOfDifficultyCategories                       | GET    | -                                                                                                                    | -                                   | IntHolder                                               |
// | GetMyAppStoreInstance                                   | GET    | -                                                                                                                    | -                                   | ClientAppStoreInstance                                  |
// | GetMyFacebookFriends                                    | GET    | facebookAccessToken:string                                                                                           | -                                   | FacebookFriendIEnumerableFacebookDelegationResult       |
// | GetMyFacebookName                                       | GET    | facebookAccessToken:string                                                                                           | -                                   | StringFacebookDelegationResult                          |
// | GetMyFacebookPermissions                                | GET    | facebookAccessToken:string                                                                                           | -                                   | FacebookPermissionIEnumerableFacebookDelegationResult   |
// | GetMyFacebookUserInfo                                   | GET    | facebookAccessToken:string                                                                                           | -                                   | FacebookUserInfoFacebookDelegationResult                |
// | GetMyFavoriteGeneralTrackGroups                         | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientGeneralTrackGroup>                  |
// | GetMyFavoriteSongs                                      | GET    | limit:int?                                                                                                           | -                                   | IReadOnlyList<ClientGeneralTrack>                       |
// | GetMyFollowers                                          | GET    | limit:int?                                                                                                           | -                                   | IReadOnlyList<User>                                     |
// | GetMyLeaders                                            | GET    | limit:int?                                                                                                           | -                                   | IReadOnlyList<User>                                     |
// | GetMyLearnPathNodes                                     | GET    | iso639Key:string, campaignPathMarker:string                                                                          | -                                   | IReadOnlyList<IList<LearnPathNode>>                     |
// | GetPictureUrls                                          | GET    | -                                                                                                                    | -                                   | PictureUrls                                             |
// | GetPlayedSecondsOfLastDays                              | GET    | days:int, timeZoneId:string                                                                                          | -                                   | IReadOnlyList<int>                                      |
// | GetPlaylistsWithLevelEntries                            | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientPlaylistGroup>                      |
// | GetProgressForAllLessons                                | GET    | campaignPathMarker:string                                                                                            | -                                   | IReadOnlyList<LessonProgressInfo>                       |
// | GetPublicConfiguration                                  | GET    | -                                                                                                                    | -                                   | Configuration                                           |
// | GetPublicInstrumentByInternalName                       | GET    | instrumentInternalName:string                                                                                        | -                                   | ClientPublicInstrument                                  |
// | GetPublicOnboardingSongs                                | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientGeneralTrack>                       |
// | GetPublicOnboardingSongsB                               | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientGeneralTrack>                       |
// | GetPublicOnboardingSongsC                               | GET    | -                                                                                                                    | -                                   | IReadOnlyList<ClientGeneralTrack>                       |
// | GetTeacherChatMessages                                  | GET    | after:string, limit:int                                                                                              | -                                   | TeacherChatPaginatedMessages                            |
// | GetTutorialEntry                                        | GET    | tutorialInternalName:string                                                                                          | -                                   | ClientTutorialEntry                                     |
// | GetUserPremiumInfo                                      | GET    | -                                                                                                                    | -                                   | UserPremiumInfo                                         |
// | GetUserPremiumInfoForUser                               | GET    | userId:Guid                                                                                                          | -                                   | UserPremiumInfo                                         |
// | GetUserStats                                            | GET    | userId:Guid                                                                                                          | -                                   | UserStats                                               |
// | GetUsersForFellowshipRequests                           | POST   | userFacebookName:string                                                                                              | IEnumerable<FellowshipRequest>      | IReadOnlyList<User>                                     |
// | InvalidateSubscriptionState                             | POST   | -                                                                                                                    | -                                   | (none: 204)                                             |
// | InvalidateUserCache                                     | POST   | -                                                                                                                    | -                                   | (none: 204)                                             |
// | IsPreferredLearningMethodQuestionShown                  | GET    | -                                                                                                                    | -                                   | BoolHolder                                              |
// | IsTeacherAiChatEnabled                                  | GET    | -                                                                                                                    | -                                   | BoolHolder                                              |
// | IsUserNicknamePresent                                   | GET    | nickname:string                                                                                                      | -                                   | BoolHolder                                              |
// | IsUserPremium                                           | GET    | -                                                                                                                    | -                                   | BoolHolder                                              |
// | LoginPasswordless                                       | POST   | email:string, code:string                                                                                            | -                                   | PasswordlessAuthResult                                  |
// | PrepareUserPictureUpdate                                | POST   | -                                                                                                                    | -                                   | PictureUrls                                             |
// | RefreshAnonymousAccessToken                             | POST   | jwt:string, anonymousRefreshToken:string                                                                             | -                                   | AnonymousAuthResult ; 401 -> no value                   |
// | RefreshAnonymousJwt                                     | POST   | jwt:string, anonymousRefreshToken:string                                                                             | -                                   | AnonymousAuthResult ; 401 -> no value                   |
// | RefreshAppleToken                                       | POST   | -                                                                                                                    | string                              | AppleAuthResult ; 401 -> no value                       |
// | RefreshPasswordlessJwt                                  | POST   | jwt:string, passwordlessRefreshToken:string                                                                          | -                                   | PasswordlessAuthResult ; 401 -> no value                |
// | RegisterForAzureNotificationHub                         | POST   | appCenterId:Guid, pushToken:string, notificationHubRegistrationId:string                                             | -                                   | PushRegistrationInfo                                    |
// | RegisterForAzureNotificationHub                         | POST   | appCenterId:Guid, pushToken:string, notificationHubRegistrationId:string, splitTestTag:string, utcOffsetInHours:int? | -                                   | PushRegistrationInfo                                    |
// | RemoveCurrentUserFromDevice                             | DELETE | appCenterId:Guid                                                                                                     | -                                   | (none: 204)                                             |
// | RemoveFavoriteGeneralTrackGroupFromUser                 | DELETE | generalTrackGroupId:Guid                                                                                             | -                                   | BoolHolder                                              |
// | RemoveFavoriteSongFromUser                              | DELETE | generalTrackId:Guid                                                                                                  | -                                   | BoolHolder                                              |
// | ReportTeacherChatClosed                                 | POST   | lastMessageId:string, chatWasConsideredHelpful:bool                                                                  | -                                   | (none: 204)                                             |
// | RunAssistant                                            | POST   | -                                                                                                                    | -                                   | TeacherChatAssistantResponse                            |
// | SearchGeneralTracks                                     | GET    | iso639KeyLanguageCode:string, searchTerm:string                                                                      | -                                   | IReadOnlyList<GeneralTrackSearchResult>                 |
// | SearchUsers                                             | GET    | searchTerm:string                                                                                                    | -                                   | IReadOnlyList<UserSearchResult>                         |
// | SendNewPasswordlessCode                                 | POST   | email:string                                                                                                         | -                                   | BoolHolder                                              |
// | SendTeacherChatMessage                                  | POST   | -                                                                                                                    | TeacherChatMessageRequest           | TeacherChatMessageResponse                              |
// | SignInWithApple                                         | POST   | -                                                                                                                    | AppleUserCreationRequest            | AppleAuthResult                                         |
// | SuggestNewUserNickname                                  | GET    | -                                                                                                                    | -                                   | StringHolder                                            |
// | UnfollowUsers                                           | POST   | -                                                                                                                    | IEnumerable<Guid>                   | (none: 204)                                             |
// | UpdateFacebookIdForAuth0User                            | PUT    | userId:Guid, facebookAccessToken:string                                                                              | -                                   | User                                                    |
// | UpdateFacebookUser                                      | PUT    | -                                                                                                                    | FacebookUserUpdateRequest           | FacebookAuthResult                                      |
// | UpdateHasNewsletter                                     | PUT    | hasNewsletter:bool                                                                                                   | -                                   | User                                                    |
// | UpdateUserNickname                                      | PUT    | userId:Guid                                                                                                          | StringHolder                        | User                                                    |
// | UpdateUserPictureUrl                                    | PUT    | userPictureUrl:string                                                                                                | -                                   | User                                                    |

#nullable disable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.RestClient.Proxy
{
    internal partial class TaltatraRestClient
    {
        /// <summary>
        /// The route prefix is written with a leading slash so that it joins cleanly to an endpoint
        /// path that lacks a trailing one. CreateMessage drops that first character when the
        /// endpoint path already ends in a slash. With an endpoint path of /api the route becomes
        /// /api/v3.0/{operation}. With a bare host, whose path is /, the route becomes
        /// /v3.0/{operation}. In neither case does a doubled slash appear.
        /// </summary>
        private const string RoutePrefix = "/v3.0/";

        /// <summary>
        /// One pipeline serves every operation. CreateMessage asks it for each new HttpMessage, and
        /// the four send helpers pass that message back to it. Whatever policies the pipeline was
        /// built with therefore apply to every request made through this class, in the same order.
        /// </summary>
        private readonly HttpPipeline _pipeline;
        /// <summary>
        /// This is the base address for all operations. CreateMessage copies it into a fresh
        /// RequestUriBuilder for each request. Because of that, the path and query appended for one
        /// operation never carry over into the next one, even when calls overlap.
        /// </summary>
        private readonly Uri _endpoint;

        /// <summary> The handler for diagnostic messaging in the client. </summary>
        internal ClientDiagnostics ClientDiagnostics { get; }

        /// <summary> Initializes a new instance of TaltatraRestClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> The base address of the service. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="clientDiagnostics"/> or <paramref name="pipeline"/> is null. </exception>
        public TaltatraRestClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri endpoint)
        {
            // Both the diagnostics object and the pipeline are required. Every send path ends in
            // CheckStatus or ReadValue, which build their exceptions through ClientDiagnostics.
            // Every request is also created and sent through the pipeline. A null for either
            // argument is rejected here, at construction time, rather than on the first call.
            ClientDiagnostics = clientDiagnostics ?? throw new ArgumentNullException(nameof(clientDiagnostics));
            _pipeline = pipeline ?? throw new ArgumentNullException(nameof(pipeline));
            // The endpoint is stored exactly as given. It is first read when a request is built,
            // in CreateMessage, where it is copied into each message's URI builder.
            _endpoint = endpoint;
        }

        /// <summary>
        /// This is the shared first step of every Create...Request method. It fixes the verb, the
        /// route and the Accept header, and leaves query values and body to the caller. The
        /// operation string must match the server's route segment exactly, because it is appended
        /// without escaping. When the message goes through one of the send helpers below, that
        /// helper disposes it after the response has been read.
        /// </summary>
        private HttpMessage CreateMessage(RequestMethod method, string operation)
        {
            // The pipeline creates the message, so the request and the response that later arrive
            // in it belong to that pipeline's transport.
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = method;
            // The URI builder starts empty and is filled from the endpoint on the next line. Query
            // values added later by AppendQuery therefore land on this request only.
            var uri = new RequestUriBuilder();
            // Reset copies the scheme, host, port and path from the endpoint. An endpoint that
            // carries its own path keeps that path as the prefix of every route built below.
            uri.Reset(_endpoint);
            // The path is joined without a doubled or missing slash. For an endpoint path of /api,
            // the condition is false and /v3.0/CheckAppVersion is appended, giving
            // /api/v3.0/CheckAppVersion. For a bare endpoint the path is /, so Substring(1) yields
            // v3.0/ and the result is /v3.0/CheckAppVersion. The false argument skips escaping,
            // which suits operation names made only of letters.
            uri.AppendPath(uri.Path.EndsWith("/") ? RoutePrefix.Substring(1) + operation : RoutePrefix + operation, false);
            // The builder is assigned before any query value is added. AppendQuery later reaches
            // the same builder through message.Request.Uri, so the values end up on this exact
            // URI.
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            return message;
        }

        /// <summary>
        /// This is the base overload that every other AppendQuery calls after formatting its value,
        /// so the null rule lives in one place. Each nullable overload maps null to a null string,
        /// and this method then drops the parameter entirely.
        /// </summary>
        private static void AppendQuery(HttpMessage message, string name, string value)
        {
            // A null value adds nothing, not even the name. An empty string still passes this
            // check and is sent as name= with no value. Callers that mean the parameter to be
            // absent must pass null, not an empty string.
            if (value != null)
            {
                // The true flag escapes the value, so reserved characters survive the round trip.
                // A searchTerm of rock & roll becomes rock%20%26%20roll. An email with a plus sign
                // sends %2B instead of a plus the server could read as a space. Each call appends
                // another name=value pair after the ones already present, so the order in the URI
                // follows the order of the calls.
                message.Request.Uri.AppendQuery(name, value, true);
            }
        }

        /// <summary>
        /// A non-nullable Guid argument reaches this overload through the implicit conversion to
        /// Guid?, so a required Guid is always sent. The D format gives the hyphenated 8-4-4-4-12
        /// form, 36 characters, without braces or parentheses. The formatted value contains only
        /// hex digits and hyphens, so escaping leaves it unchanged.
        /// </summary>
        private static void AppendQuery(HttpMessage message, string name, Guid? value) => AppendQuery(message, name, value?.ToString("D"));

        /// <summary>
        /// The invariant culture keeps the digits and the minus sign independent of the device's
        /// locale. A limit of 50 is sent as limit=50, and a null limit leaves the parameter out.
        /// Non-nullable int arguments such as days and limit in the chat operations also land here,
        /// through the implicit conversion, and are therefore always sent.
        /// </summary>
        private static void AppendQuery(HttpMessage message, string name, int? value) => AppendQuery(message, name, value?.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// The literal strings are written out because bool.ToString returns True and False with
        /// capitals, while this overload sends lowercase true or false. The outer conditional turns
        /// null into a null string, so a missing bool? drops the parameter. A plain bool argument
        /// can never be null and is always sent.
        /// </summary>
        private static void AppendQuery(HttpMessage message, string name, bool? value) => AppendQuery(message, name, value == null ? null : value.Value ? "true" : "false");

        /// <summary>
        /// The round-trip O pattern keeps fractional seconds and the offset, and the invariant
        /// culture keeps the calendar and digits fixed. The colon and plus sign in the offset are
        /// then escaped by the base overload, so they reach the server as part of the value.
        /// </summary>
        private static void AppendQuery(HttpMessage message, string name, DateTimeOffset? value) => AppendQuery(message, name, value?.ToString("O", CultureInfo.InvariantCulture));

        /// <summary>
        /// This writes the body object into a JSON request content through the Azure.Core writer
        /// extension, which chooses the JSON form from the object's runtime type. It is always
        /// called after CreateMessage, so the message already has its Accept header, and the
        /// Content-Type header is added alongside it. Only the Create...Request methods that take a
        /// body call it, so body-less requests carry no Content-Type at all.
        /// </summary>
        private static void SetJsonBody(HttpMessage message, object body)
        {
            message.Request.Headers.Add("Content-Type", "application/json");
            // The content buffers its JSON writer output. The whole body is therefore serialized
            // before the request is sent, not streamed while the request is in flight.
            var content = new Utf8JsonRequestContent();
            // WriteObjectValue runs before the content is attached to the request. An exception
            // from the writer propagates out of the Create...Request method, and the pipeline is
            // never reached.
            content.JsonWriter.WriteObjectValue(body);
            // The content is assigned last, so the request only ever holds a fully written body.
            message.Request.Content = content;
        }

        /// <summary>
        /// This is the generic async send, used by every operation that returns a value. It awaits
        /// the pipeline and then hands the finished response and the deserializer to ReadValue.
        /// Both flags are off by default. noValueOn401 is switched on only by the four refresh
        /// operations, and failOn204 only by the two challenge-finding operations. All other
        /// value-returning calls use the plain 2xx rule.
        /// </summary>
        private async Task<Response<T>> SendAsync<T>(HttpMessage message, Func<JsonElement, T> deserialize, CancellationToken cancellationToken, bool noValueOn401 = false, bool failOn204 = false)
        {
            // The using block disposes the message, and the response it holds, on every path,
            // including when ReadValue throws. The value is parsed and built inside the block,
            // before disposal, so the returned result no longer needs the message.
            using (message)
            {
                // The pipeline call returns for any HTTP status. It does not decide success; the
                // status rules are applied afterwards, in ReadValue. ConfigureAwait(false) lets
                // the continuation run off the caller's synchronization context.
                await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
                // ReadValue receives the response from the same message that was just sent. Its
                // exceptions leave this method through the using block, so the message is still
                // disposed.
                return ReadValue(message.Response, deserialize, noValueOn401, failOn204);
            }
        }

        /// <summary>
        /// This is the blocking twin of the generic SendAsync. It takes the same flags and produces
        /// the same result. The synchronous public methods call it, so a change to the status rules
        /// in one helper must be mirrored in the other for the two forms to stay equal.
        /// </summary>
        private Response<T> Send<T>(HttpMessage message, Func<JsonElement, T> deserialize, CancellationToken cancellationToken, bool noValueOn401 = false, bool failOn204 = false)
        {
            using (message)
            {
                // This call blocks the calling thread until the response has arrived. The
                // cancellation token is passed to the pipeline, which may cancel the request while
                // it is in flight.
                _pipeline.Send(message, cancellationToken);
                return ReadValue(message.Response, deserialize, noValueOn401, failOn204);
            }
        }

        /// <summary>
        /// This helper is used by operations whose success carries nothing to read. Only the status
        /// is checked. Any response body, even on a 200, is ignored and released when the message
        /// is disposed.
        /// </summary>
        private async Task<Response> SendAsync(HttpMessage message, CancellationToken cancellationToken)
        {
            using (message)
            {
                await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
                // No flags exist on this path. A 401 here always raises RequestFailedException,
                // while a 200, 201 or 204 all complete the task normally.
                return CheckStatus(message.Response);
            }
        }

        /// <summary>
        /// This is the blocking counterpart of the non-generic SendAsync, with the same status-only
        /// check and the same disposal of the message.
        /// </summary>
        private Response Send(HttpMessage message, CancellationToken cancellationToken)
        {
            using (message)
            {
                // The call blocks until the response arrives. Only the status code is inspected
                // afterwards, so the response content is never touched.
                _pipeline.Send(message, cancellationToken);
                return CheckStatus(message.Response);
            }
        }

        /// <summary>
        /// This is the single status gate, shared by both send paths and by ReadValue. It returns
        /// the response unchanged so the non-generic helpers can use it directly as their return
        /// value.
        /// </summary>
        private Response CheckStatus(Response response)
        {
            // Exactly 200 through 299 are accepted. A 201 or 204 passes, while 199, 304, 404 and
            // 500 all throw. Informational and redirect codes therefore count as failures if they
            // reach this point.
            if (response.Status < 200 || response.Status >= 300)
            {
                // ClientDiagnostics builds the exception from the response, so the status and
                // error details it carries come from what the server returned. It is thrown while
                // the message is still undisposed, inside the caller's using block.
                throw ClientDiagnostics.CreateRequestFailedException(response);
            }
            return response;
        }

        /// <summary>
        /// ReadValue turns a finished response into a typed result in a fixed order: the 204 check,
        /// the status check, the no-value exits, and then parsing. Reordering would change
        /// behavior. The 204 rule must run before CheckStatus, which would otherwise let a 204
        /// through. The 401 rule must decide whether CheckStatus runs at all. Every generic send
        /// goes through here.
        /// </summary>
        private Response<T> ReadValue<T>(Response response, Func<JsonElement, T> deserialize, bool noValueOn401, bool failOn204)
        {
            // This check comes before CheckStatus because 204 lies inside the accepted range. For
            // FindChallengeById, a 204 therefore raises RequestFailedException. Without the check
            // it would fall through to the empty-content branch and yield a null challenge.
            if (failOn204 && response.Status == 204)
            {
                throw ClientDiagnostics.CreateRequestFailedException(response);
            }
            // The status check is skipped only for the single case of the flag being set and the
            // status being 401. With the flag set, a 403 or a 500 still throws. Without the flag,
            // a 401 throws like any other error status.
            if (!(noValueOn401 && response.Status == 401))
            {
                CheckStatus(response);
            }
            // The body is taken as one block of memory. For a 204, or for a 200 sent with zero
            // bytes, that block is empty, and the next check catches it.
            var content = response.Content.ToMemory();
            // After the checks above, a status of 401 can only be seen here when noValueOn401 was
            // set. In that case this returns a Response whose Value is default and whose Status
            // stays 401, and any body the server sent with the 401 is ignored. Empty content on a
            // 2xx takes the same exit, so a 200 with zero bytes gives a null model rather than a
            // parse error.
            if (response.Status == 401 || content.IsEmpty)
            {
                // For reference-type models, default(T) is null. The Response still wraps the real
                // HTTP response, so callers can read Status and headers even when Value is null.
                return Response.FromValue(default(T), response);
            }
            // JsonDocument.Parse throws JsonException for a malformed body. That exception, not
            // RequestFailedException, is what the caller then sees, even though the status was a
            // success. The document is disposed when the method returns, so a deserializer must
            // copy what it needs out of the JsonElement rather than keep the element itself.
            using var document = JsonDocument.Parse(content);
            // A body that is literally null gives default without calling the deserializer. Any
            // other root, whether object, array or scalar, is passed whole. For list operations
            // this means a null body gives a null list, while [] gives an empty list, so callers
            // must handle both cases.
            var value = document.RootElement.ValueKind == JsonValueKind.Null ? default : deserialize(document.RootElement);
            // The deserialized value and the live response are paired, so callers get both the
            // model and the HTTP details from one object.
            return Response.FromValue(value, response);
        }

        /// <summary>
        /// This is the shared array reader for every list-returning operation, and it is nested
        /// once for GetMyLearnPathNodes. The result is a List&lt;T&gt; exposed as
        /// IReadOnlyList&lt;T&gt;, and its order follows the JSON array.
        /// </summary>
        private static IReadOnlyList<T> ReadList<T>(JsonElement element, Func<JsonElement, T> deserializeItem)
        {
            var list = new List<T>();
            // EnumerateArray throws InvalidOperationException when the element is not a JSON
            // array. A server that returns an object where a list is expected therefore fails
            // here, after the status has already passed.
            foreach (var item in element.EnumerateArray())
            {
                // Null items are kept as default entries rather than skipped, so the list length
                // always equals the array length. [1, null, 3] read with GetInt32 gives 1, 0 and
                // 3. A null inside an array of models gives a null entry at that position.
                list.Add(item.ValueKind == JsonValueKind.Null ? default : deserializeItem(item));
            }
            // A new list is built for each response, so callers own it and no two calls share list
            // instances.
            return list;
        }

        /// <summary>
        /// Both values are strings, so either may be null and is then left out of the query. With
        /// both null, the request is just the bare POST route.
        /// </summary>
        internal HttpMessage CreateAddInstrumentGroupToNotificationHubRequest(string registrationId, string instrumentGroupInternalName)
        {
            var message = CreateMessage(RequestMethod.Post, "AddInstrumentGroupToNotificationHub");
            AppendQuery(message, "registrationId", registrationId);
            AppendQuery(message, "instrumentGroupInternalName", instrumentGroupInternalName);
            return message;
        }
        /// <summary>
        /// The non-generic SendAsync treats any 2xx as success and reads nothing from the response.
        /// The task completes with the raw Response, or faults with RequestFailedException.
        /// </summary>
        public Task<Response> AddInstrumentGroupToNotificationHubAsync(string registrationId, string instrumentGroupInternalName, CancellationToken cancellationToken = default) => SendAsync(CreateAddInstrumentGroupToNotificationHubRequest(registrationId, instrumentGroupInternalName), cancellationToken);

        /// <summary>
        /// appCenterId is a non-nullable Guid, so it is always written, in D form. The language
        /// code after it is dropped when null. The query order in the URI follows the order of
        /// these calls.
        /// </summary>
        internal HttpMessage CreateAssignAppCenterIdToCurrentUserRequest(Guid appCenterId, string iso639KeyLanguageCode)
        {
            var message = CreateMessage(RequestMethod.Post, "AssignAppCenterIdToCurrentUser");
            AppendQuery(message, "appCenterId", appCenterId);
            AppendQuery(message, "iso639KeyLanguageCode", iso639KeyLanguageCode);
            return message;
        }
        /// <summary>
        /// The async and sync forms build identical requests through the same Create method and
        /// differ only in which send helper runs. DeserializeClientDevice is called only for a
        /// non-empty, non-null 2xx body.
        /// </summary>
        public Task<Response<ClientDevice>> AssignAppCenterIdToCurrentUserAsync(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default) => SendAsync(CreateAssignAppCenterIdToCurrentUserRequest(appCenterId, iso639KeyLanguageCode), ClientDevice.DeserializeClientDevice, cancellationToken);
        public Response<ClientDevice> AssignAppCenterIdToCurrentUser(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default) => Send(CreateAssignAppCenterIdToCurrentUserRequest(appCenterId, iso639KeyLanguageCode), ClientDevice.DeserializeClientDevice, cancellationToken);

        /// <summary>
        /// A Guid id is the only input, so every request for this operation carries exactly one
        /// query parameter, generalTrackGroupId.
        /// </summary>
        internal HttpMessage CreateAssignFavoriteGeneralTrackGroupToUserRequest(Guid generalTrackGroupId)
        {
            var message = CreateMessage(RequestMethod.Post, "AssignFavoriteGeneralTrackGroupToUser");
            AppendQuery(message, "generalTrackGroupId", generalTrackGroupId);
            return message;
        }
        /// <summary>
        /// BoolHolder wraps the answer in an object. When the 2xx body is empty or JSON null, Value
        /// is null rather than a holder containing false, so callers must treat the null case
        /// separately.
        /// </summary>
        public Task<Response<BoolHolder>> AssignFavoriteGeneralTrackGroupToUserAsync(Guid generalTrackGroupId, CancellationToken cancellationToken = default) => SendAsync(CreateAssignFavoriteGeneralTrackGroupToUserRequest(generalTrackGroupId), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// Like the group variant above, the single Guid is always sent. Only the route name and
        /// the parameter name differ between the two builders.
        /// </summary>
        internal HttpMessage CreateAssignFavoriteSongToUserRequest(Guid generalTrackId)
        {
            var message = CreateMessage(RequestMethod.Post, "AssignFavoriteSongToUser");
            AppendQuery(message, "generalTrackId", generalTrackId);
            return message;
        }
        public Task<Response<BoolHolder>> AssignFavoriteSongToUserAsync(Guid generalTrackId, CancellationToken cancellationToken = default) => SendAsync(CreateAssignFavoriteSongToUserRequest(generalTrackId), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// Operations with no parameters return the message from CreateMessage directly. The
        /// request carries only the route and the Accept header.
        /// </summary>
        internal HttpMessage CreateCheckAppVersionRequest()
        {
            return CreateMessage(RequestMethod.Get, "CheckAppVersion");
        }
        public Task<Response<AppVersionCheckResponse>> CheckAppVersionAsync(CancellationToken cancellationToken = default) => SendAsync(CreateCheckAppVersionRequest(), AppVersionCheckResponse.DeserializeAppVersionCheckResponse, cancellationToken);
        public Response<AppVersionCheckResponse> CheckAppVersion(CancellationToken cancellationToken = default) => Send(CreateCheckAppVersionRequest(), AppVersionCheckResponse.DeserializeAppVersionCheckResponse, cancellationToken);

        /// <summary>
        /// runId is a string and may be null; the GET then goes out with no query at all.
        /// </summary>
        internal HttpMessage CreateCheckAssistantStatusRequest(string runId)
        {
            var message = CreateMessage(RequestMethod.Get, "CheckAssistantStatus");
            AppendQuery(message, "runId", runId);
            return message;
        }
        /// <summary>
        /// The same TeacherChatAssistantResponse deserializer is used by RunAssistant, so both
        /// operations yield the same model shape.
        /// </summary>
        public Task<Response<TeacherChatAssistantResponse>> CheckAssistantStatusAsync(string runId, CancellationToken cancellationToken = default) => SendAsync(CreateCheckAssistantStatusRequest(runId), TeacherChatAssistantResponse.DeserializeTeacherChatAssistantResponse, cancellationToken);

        /// <summary>
        /// The request body is the only input. With no query values, the route is used exactly as
        /// CreateMessage built it.
        /// </summary>
        internal HttpMessage CreateCreateChallengeEntryResultRequest(ChallengeEntryResultCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateChallengeEntryResult");
            // Body operations go through SetJsonBody, which adds the content header and the
            // serialized request to the message created above. The model is written by its own
            // writer, so its field names on the wire come from that model, not from this class.
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<ClientChallengeEntryResultClientResultCreationResponse>> CreateChallengeEntryResultAsync(ChallengeEntryResultCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateChallengeEntryResultRequest(body), ClientChallengeEntryResultClientResultCreationResponse.DeserializeClientChallengeEntryResultClientResultCreationResponse, cancellationToken);
        public Response<ClientChallengeEntryResultClientResultCreationResponse> CreateChallengeEntryResult(ChallengeEntryResultCreationRequest body, CancellationToken cancellationToken = default) => Send(CreateCreateChallengeEntryResultRequest(body), ClientChallengeEntryResultClientResultCreationResponse.DeserializeClientChallengeEntryResultClientResultCreationResponse, cancellationToken);

        /// <summary>
        /// This is a POST with two query values and no body. The Guid is always present and the
        /// language code is optional.
        /// </summary>
        internal HttpMessage CreateCreateDeviceWithoutUserRequest(Guid appCenterId, string iso639KeyLanguageCode)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateDeviceWithoutUser");
            AppendQuery(message, "appCenterId", appCenterId);
            AppendQuery(message, "iso639KeyLanguageCode", iso639KeyLanguageCode);
            return message;
        }
        /// <summary>
        /// The task completes on a 204 with no body. A 200 carrying a body is accepted the same
        /// way, and its content is discarded.
        /// </summary>
        public Task<Response> CreateDeviceWithoutUserAsync(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default) => SendAsync(CreateCreateDeviceWithoutUserRequest(appCenterId, iso639KeyLanguageCode), cancellationToken);
        public Response CreateDeviceWithoutUser(Guid appCenterId, string iso639KeyLanguageCode, CancellationToken cancellationToken = default) => Send(CreateCreateDeviceWithoutUserRequest(appCenterId, iso639KeyLanguageCode), cancellationToken);

        /// <summary>
        /// The JSON body is the whole input; the result is read from the 2xx response into the
        /// matching creation-response model.
        /// </summary>
        internal HttpMessage CreateCreateExerciseResultRequest(ExerciseResultCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateExerciseResult");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<ClientExerciseResultClientResultCreationResponse>> CreateExerciseResultAsync(ExerciseResultCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateExerciseResultRequest(body), ClientExerciseResultClientResultCreationResponse.DeserializeClientExerciseResultClientResultCreationResponse, cancellationToken);

        /// <summary>
        /// operationId is a nullable Guid. With a value, it is sent after explanationId. With null,
        /// the request carries only explanationId.
        /// </summary>
        internal HttpMessage CreateCreateExplanationResultRequest(Guid explanationId, Guid? operationId)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateExplanationResult");
            AppendQuery(message, "explanationId", explanationId);
            // This uses the Guid? overload directly, with no conversion. A null here is the one
            // way a Guid-typed parameter in this class can be left out.
            AppendQuery(message, "operationId", operationId);
            return message;
        }
        public Task<Response> CreateExplanationResultAsync(Guid explanationId, Guid? operationId, CancellationToken cancellationToken = default) => SendAsync(CreateCreateExplanationResultRequest(explanationId, operationId), cancellationToken);

        /// <summary>
        /// The creation request is written as the JSON body, and a successful answer is read into
        /// FacebookAuthResult.
        /// </summary>
        internal HttpMessage CreateCreateFacebookUserRequest(FacebookUserCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateFacebookUser");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<FacebookAuthResult>> CreateFacebookUserAsync(FacebookUserCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateFacebookUserRequest(body), FacebookAuthResult.DeserializeFacebookAuthResult, cancellationToken);

        /// <summary>
        /// This builder has the same shape as the other result-creation builders: a POST whose only
        /// content is the JSON body.
        /// </summary>
        internal HttpMessage CreateCreateGeneralTrackResultRequest(GeneralTrackResultCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateGeneralTrackResult");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<ClientGeneralTrackResultClientResultCreationResponse>> CreateGeneralTrackResultAsync(GeneralTrackResultCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateGeneralTrackResultRequest(body), ClientGeneralTrackResultClientResultCreationResponse.DeserializeClientGeneralTrackResultClientResultCreationResponse, cancellationToken);

        /// <summary>
        /// The body is a LevelEntryResultCreationRequest, and both forms below read the reply with
        /// the same deserializer.
        /// </summary>
        internal HttpMessage CreateCreateLevelEntryResultRequest(LevelEntryResultCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateLevelEntryResult");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<ClientLevelEntryResultClientResultCreationResponse>> CreateLevelEntryResultAsync(LevelEntryResultCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateLevelEntryResultRequest(body), ClientLevelEntryResultClientResultCreationResponse.DeserializeClientLevelEntryResultClientResultCreationResponse, cancellationToken);
        public Response<ClientLevelEntryResultClientResultCreationResponse> CreateLevelEntryResult(LevelEntryResultCreationRequest body, CancellationToken cancellationToken = default) => Send(CreateCreateLevelEntryResultRequest(body), ClientLevelEntryResultClientResultCreationResponse.DeserializeClientLevelEntryResultClientResultCreationResponse, cancellationToken);

        /// <summary>
        /// The body-only POST is read into AnonymousAuthResult. Unlike the refresh operations, this
        /// one has no special 401 rule, so a 401 throws.
        /// </summary>
        internal HttpMessage CreateCreateOrGetAnonymousUserRequest(AnonymousUserCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateOrGetAnonymousUser");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<AnonymousAuthResult>> CreateOrGetAnonymousUserAsync(AnonymousUserCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateOrGetAnonymousUserRequest(body), AnonymousAuthResult.DeserializeAnonymousAuthResult, cancellationToken);
        public Response<AnonymousAuthResult> CreateOrGetAnonymousUser(AnonymousUserCreationRequest body, CancellationToken cancellationToken = default) => Send(CreateCreateOrGetAnonymousUserRequest(body), AnonymousAuthResult.DeserializeAnonymousAuthResult, cancellationToken);

        /// <summary>
        /// The body is sent and the status is the only result, since the public methods use the
        /// non-generic send helpers.
        /// </summary>
        internal HttpMessage CreateCreateSubscriptionRequest(SubscriptionCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateSubscription");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response> CreateSubscriptionAsync(SubscriptionCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateSubscriptionRequest(body), cancellationToken);
        public Response CreateSubscription(SubscriptionCreationRequest body, CancellationToken cancellationToken = default) => Send(CreateCreateSubscriptionRequest(body), cancellationToken);

        /// <summary>
        /// The ticket request is written as the JSON body. Success is any 2xx, and any body the
        /// server returns is ignored.
        /// </summary>
        internal HttpMessage CreateCreateZendeskTicketRequest(ZendeskTicketCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "CreateZendeskTicket");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response> CreateZendeskTicketAsync(ZendeskTicketCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateCreateZendeskTicketRequest(body), cancellationToken);
        public Response CreateZendeskTicket(ZendeskTicketCreationRequest body, CancellationToken cancellationToken = default) => Send(CreateCreateZendeskTicketRequest(body), cancellationToken);

        /// <summary>
        /// The token defaults to null, so calling DeleteUserAsync() with no argument sends the
        /// DELETE with no query at all. A supplied token is escaped into the URI like any other
        /// value.
        /// </summary>
        internal HttpMessage CreateDeleteUserRequest(string facebookAccessToken = null)
        {
            var message = CreateMessage(RequestMethod.Delete, "DeleteUser");
            AppendQuery(message, "facebookAccessToken", facebookAccessToken);
            return message;
        }
        public Task<Response> DeleteUserAsync(string facebookAccessToken = null, CancellationToken cancellationToken = default) => SendAsync(CreateDeleteUserRequest(facebookAccessToken), cancellationToken);

        /// <summary>
        /// The leader's Guid is always sent, and the answer arrives wrapped in a BoolHolder.
        /// </summary>
        internal HttpMessage CreateDoIFollowRequest(Guid leaderId)
        {
            var message = CreateMessage(RequestMethod.Get, "DoIFollow");
            AppendQuery(message, "leaderId", leaderId);
            return message;
        }
        public Task<Response<BoolHolder>> DoIFollowAsync(Guid leaderId, CancellationToken cancellationToken = default) => SendAsync(CreateDoIFollowRequest(leaderId), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// This GET has no parameters. The response is expected to be a JSON array.
        /// </summary>
        internal HttpMessage CreateFindAllAccomplishmentsRequest()
        {
            return CreateMessage(RequestMethod.Get, "FindAllAccomplishments");
        }
        /// <summary>
        /// The lambda wraps ReadList so that the per-item deserializer fits where ReadValue expects
        /// a function over the whole body. ReadValue calls it only when the body is a non-null
        /// root, so an empty 2xx body gives a null list.
        /// </summary>
        public Task<Response<IReadOnlyList<ClientAccomplishment>>> FindAllAccomplishmentsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateFindAllAccomplishmentsRequest(), e => ReadList(e, ClientAccomplishment.DeserializeClientAccomplishment), cancellationToken);
        public Response<IReadOnlyList<ClientAccomplishment>> FindAllAccomplishments(CancellationToken cancellationToken = default) => Send(CreateFindAllAccomplishmentsRequest(), e => ReadList(e, ClientAccomplishment.DeserializeClientAccomplishment), cancellationToken);

        /// <summary>
        /// The challenge Guid is the only query value. What counts as not found is signalled by a
        /// 204 and is handled by the flag in the public methods.
        /// </summary>
        internal HttpMessage CreateFindChallengeByIdRequest(Guid challengeId)
        {
            var message = CreateMessage(RequestMethod.Get, "FindChallengeById");
            AppendQuery(message, "challengeId", challengeId);
            return message;
        }
        /// <summary>
        /// failOn204 turns the no-content answer into an exception instead of a null Value. A 200
        /// whose body is literally null still yields a null Value, because that case is handled
        /// after the flag.
        /// </summary>
        public Task<Response<ClientChallengeWithNow>> FindChallengeByIdAsync(Guid challengeId, CancellationToken cancellationToken = default) => SendAsync(CreateFindChallengeByIdRequest(challengeId), ClientChallengeWithNow.DeserializeClientChallengeWithNow, cancellationToken, failOn204: true);
        public Response<ClientChallengeWithNow> FindChallengeById(Guid challengeId, CancellationToken cancellationToken = default) => Send(CreateFindChallengeByIdRequest(challengeId), ClientChallengeWithNow.DeserializeClientChallengeWithNow, cancellationToken, failOn204: true);

        /// <summary>
        /// This builder takes the same single challengeId parameter as FindChallengeById, but there
        /// is no 204 rule for it, so an empty 2xx gives a null list.
        /// </summary>
        internal HttpMessage CreateFindChallengeEntryIdsWithAccomplishmentsRequest(Guid challengeId)
        {
            var message = CreateMessage(RequestMethod.Get, "FindChallengeEntryIdsWithAccomplishments");
            AppendQuery(message, "challengeId", challengeId);
            return message;
        }
        public Task<Response<IReadOnlyList<ChallengeEntryIdWithClientAccomplishment>>> FindChallengeEntryIdsWithAccomplishmentsAsync(Guid challengeId, CancellationToken cancellationToken = default) => SendAsync(CreateFindChallengeEntryIdsWithAccomplishmentsRequest(challengeId), e => ReadList(e, ChallengeEntryIdWithClientAccomplishment.DeserializeChallengeEntryIdWithClientAccomplishment), cancellationToken);
        public Response<IReadOnlyList<ChallengeEntryIdWithClientAccomplishment>> FindChallengeEntryIdsWithAccomplishments(Guid challengeId, CancellationToken cancellationToken = default) => Send(CreateFindChallengeEntryIdsWithAccomplishmentsRequest(challengeId), e => ReadList(e, ChallengeEntryIdWithClientAccomplishment.DeserializeChallengeEntryIdWithClientAccomplishment), cancellationToken);

        /// <summary>
        /// The group Guid is always appended; the list of level entries comes back through
        /// ReadList.
        /// </summary>
        internal HttpMessage CreateFindLevelEntriesByInstrumentGroupIdRequest(Guid instrumentGroupId)
        {
            var message = CreateMessage(RequestMethod.Get, "FindLevelEntriesByInstrumentGroupId");
            AppendQuery(message, "instrumentGroupId", instrumentGroupId);
            return message;
        }
        public Task<Response<IReadOnlyList<ClientLevelEntry>>> FindLevelEntriesByInstrumentGroupIdAsync(Guid instrumentGroupId, CancellationToken cancellationToken = default) => SendAsync(CreateFindLevelEntriesByInstrumentGroupIdRequest(instrumentGroupId), e => ReadList(e, ClientLevelEntry.DeserializeClientLevelEntry), cancellationToken);
        public Response<IReadOnlyList<ClientLevelEntry>> FindLevelEntriesByInstrumentGroupId(Guid instrumentGroupId, CancellationToken cancellationToken = default) => Send(CreateFindLevelEntriesByInstrumentGroupIdRequest(instrumentGroupId), e => ReadList(e, ClientLevelEntry.DeserializeClientLevelEntry), cancellationToken);

        /// <summary>
        /// This is a parameterless GET whose array reply is read element by element.
        /// </summary>
        internal HttpMessage CreateFindLevelEntryIdsWithAccomplishmentsRequest()
        {
            return CreateMessage(RequestMethod.Get, "FindLevelEntryIdsWithAccomplishments");
        }
        public Task<Response<IReadOnlyList<LevelEntryIdWithClientAccomplishment>>> FindLevelEntryIdsWithAccomplishmentsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateFindLevelEntryIdsWithAccomplishmentsRequest(), e => ReadList(e, LevelEntryIdWithClientAccomplishment.DeserializeLevelEntryIdWithClientAccomplishment), cancellationToken);
        public Response<IReadOnlyList<LevelEntryIdWithClientAccomplishment>> FindLevelEntryIdsWithAccomplishments(CancellationToken cancellationToken = default) => Send(CreateFindLevelEntryIdsWithAccomplishmentsRequest(), e => ReadList(e, LevelEntryIdWithClientAccomplishment.DeserializeLevelEntryIdWithClientAccomplishment), cancellationToken);

        /// <summary>
        /// No query values are sent with this GET.
        /// </summary>
        internal HttpMessage CreateFindMostRecentActiveChallengeByInstrumentGroupRequest()
        {
            return CreateMessage(RequestMethod.Get, "FindMostRecentActiveChallengeByInstrumentGroup");
        }
        /// <summary>
        /// This uses the same 204 rule as FindChallengeById. A no-content reply throws, while an
        /// empty 200 body would still come back as a null Value.
        /// </summary>
        public Task<Response<ClientChallengeWithNow>> FindMostRecentActiveChallengeByInstrumentGroupAsync(CancellationToken cancellationToken = default) => SendAsync(CreateFindMostRecentActiveChallengeByInstrumentGroupRequest(), ClientChallengeWithNow.DeserializeClientChallengeWithNow, cancellationToken, failOn204: true);
        public Response<ClientChallengeWithNow> FindMostRecentActiveChallengeByInstrumentGroup(CancellationToken cancellationToken = default) => Send(CreateFindMostRecentActiveChallengeByInstrumentGroupRequest(), ClientChallengeWithNow.DeserializeClientChallengeWithNow, cancellationToken, failOn204: true);

        /// <summary>
        /// The query value and the body share one message. fellowshipSource goes into the URI
        /// first, and is left out when null. The Guid collection then becomes the JSON body.
        /// </summary>
        internal HttpMessage CreateFollowUsersRequest(string fellowshipSource, IEnumerable<Guid> body)
        {
            var message = CreateMessage(RequestMethod.Post, "FollowUsers");
            AppendQuery(message, "fellowshipSource", fellowshipSource);
            // Because the body is a collection, it is written as an array of Guid strings.
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<IReadOnlyList<Fellowship>>> FollowUsersAsync(string fellowshipSource, IEnumerable<Guid> body, CancellationToken cancellationToken = default) => SendAsync(CreateFollowUsersRequest(fellowshipSource, body), e => ReadList(e, Fellowship.DeserializeFellowship), cancellationToken);

        /// <summary>
        /// The message is returned as built, with no query values and no body.
        /// </summary>
        internal HttpMessage CreateGetActiveSpecialOfferRequest()
        {
            var message = CreateMessage(RequestMethod.Get, "GetActiveSpecialOffer");
            return message;
        }
        public Task<Response<ClientPublicSpecialOffer>> GetActiveSpecialOfferAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetActiveSpecialOfferRequest(), ClientPublicSpecialOffer.DeserializeClientPublicSpecialOffer, cancellationToken);

        /// <summary>
        /// limit defaults to null here and in the public methods, so callers that omit it send only
        /// the two string values. A limit of 10 adds limit=10 as the third parameter.
        /// </summary>
        internal HttpMessage CreateGetAllChallengesWithRankInfoRequest(string userIdentifier, string instrumentGroupInternalName, int? limit = null)
        {
            var message = CreateMessage(RequestMethod.Get, "GetAllChallengesWithRankInfo");
            AppendQuery(message, "userIdentifier", userIdentifier);
            AppendQuery(message, "instrumentGroupInternalName", instrumentGroupInternalName);
            // The nullable int goes through the invariant formatting overload, so the number is
            // sent the same way on every device.
            AppendQuery(message, "limit", limit);
            return message;
        }
        public Task<Response<IReadOnlyList<ClientChallengeWithRankInfo>>> GetAllChallengesWithRankInfoAsync(string userIdentifier, string instrumentGroupInternalName, int? limit = null, CancellationToken cancellationToken = default) => SendAsync(CreateGetAllChallengesWithRankInfoRequest(userIdentifier, instrumentGroupInternalName, limit), e => ReadList(e, ClientChallengeWithRankInfo.DeserializeClientChallengeWithRankInfo), cancellationToken);
        public Response<IReadOnlyList<ClientChallengeWithRankInfo>> GetAllChallengesWithRankInfo(string userIdentifier, string instrumentGroupInternalName, int? limit = null, CancellationToken cancellationToken = default) => Send(CreateGetAllChallengesWithRankInfoRequest(userIdentifier, instrumentGroupInternalName, limit), e => ReadList(e, ClientChallengeWithRankInfo.DeserializeClientChallengeWithRankInfo), cancellationToken);

        /// <summary>
        /// This GET has no parameters and reads its reply as a list of InstrumentGroup.
        /// </summary>
        internal HttpMessage CreateGetAllInstrumentGroupsRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetAllInstrumentGroups");
        }
        public Task<Response<IReadOnlyList<InstrumentGroup>>> GetAllInstrumentGroupsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetAllInstrumentGroupsRequest(), e => ReadList(e, InstrumentGroup.DeserializeInstrumentGroup), cancellationToken);
        public Response<IReadOnlyList<InstrumentGroup>> GetAllInstrumentGroups(CancellationToken cancellationToken = default) => Send(CreateGetAllInstrumentGroupsRequest(), e => ReadList(e, InstrumentGroup.DeserializeInstrumentGroup), cancellationToken);

        /// <summary>
        /// This parameterless GET's reply is read as a list of ClientPlaylistGroup, the same item
        /// type that GetPlaylistsWithLevelEntries returns.
        /// </summary>
        internal HttpMessage CreateGetAllPlaylistGroupsRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetAllPlaylistGroups");
        }
        public Task<Response<IReadOnlyList<ClientPlaylistGroup>>> GetAllPlaylistGroupsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetAllPlaylistGroupsRequest(), e => ReadList(e, ClientPlaylistGroup.DeserializeClientPlaylistGroup), cancellationToken);
        public Response<IReadOnlyList<ClientPlaylistGroup>> GetAllPlaylistGroups(CancellationToken cancellationToken = default) => Send(CreateGetAllPlaylistGroupsRequest(), e => ReadList(e, ClientPlaylistGroup.DeserializeClientPlaylistGroup), cancellationToken);

        /// <summary>
        /// The route has no parameters, and the reply is read as a list of
        /// ClientGeneralTrackGroupPlaylist.
        /// </summary>
        internal HttpMessage CreateGetAllPlaylistsWithGeneralTrackGroupsRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetAllPlaylistsWithGeneralTrackGroups");
        }
        public Task<Response<IReadOnlyList<ClientGeneralTrackGroupPlaylist>>> GetAllPlaylistsWithGeneralTrackGroupsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetAllPlaylistsWithGeneralTrackGroupsRequest(), e => ReadList(e, ClientGeneralTrackGroupPlaylist.DeserializeClientGeneralTrackGroupPlaylist), cancellationToken);

        /// <summary>
        /// This POST carries its lookup names in the body rather than in the query, although it
        /// only reads data. An empty collection still produces a body, the empty array [].
        /// </summary>
        internal HttpMessage CreateGetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesRequest(IEnumerable<string> body)
        {
            var message = CreateMessage(RequestMethod.Post, "GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<IReadOnlyList<ClientPlaylistWithClientGeneralTracks>>> GetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesAsync(IEnumerable<string> body, CancellationToken cancellationToken = default) => SendAsync(CreateGetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesRequest(body), e => ReadList(e, ClientPlaylistWithClientGeneralTracks.DeserializeClientPlaylistWithClientGeneralTracks), cancellationToken);
        public Response<IReadOnlyList<ClientPlaylistWithClientGeneralTracks>> GetAllPlaylistsWithGeneralTracksByPlaylistInternalNames(IEnumerable<string> body, CancellationToken cancellationToken = default) => Send(CreateGetAllPlaylistsWithGeneralTracksByPlaylistInternalNamesRequest(body), e => ReadList(e, ClientPlaylistWithClientGeneralTracks.DeserializeClientPlaylistWithClientGeneralTracks), cancellationToken);

        /// <summary>
        /// The challengeId is always sent, and the reply is a list of rank entries.
        /// </summary>
        internal HttpMessage CreateGetChallengeEntryRanksRequest(Guid challengeId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetChallengeEntryRanks");
            AppendQuery(message, "challengeId", challengeId);
            return message;
        }
        public Task<Response<IReadOnlyList<ChallengeEntryRankInfo>>> GetChallengeEntryRanksAsync(Guid challengeId, CancellationToken cancellationToken = default) => SendAsync(CreateGetChallengeEntryRanksRequest(challengeId), e => ReadList(e, ChallengeEntryRankInfo.DeserializeChallengeEntryRankInfo), cancellationToken);
        public Response<IReadOnlyList<ChallengeEntryRankInfo>> GetChallengeEntryRanks(Guid challengeId, CancellationToken cancellationToken = default) => Send(CreateGetChallengeEntryRanksRequest(challengeId), e => ReadList(e, ChallengeEntryRankInfo.DeserializeChallengeEntryRankInfo), cancellationToken);

        /// <summary>
        /// The UserRequest model is the JSON body of this POST, and the reply is read into
        /// ConfigurationAndUserResponse.
        /// </summary>
        internal HttpMessage CreateGetConfigurationAndUserRequest(UserRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "GetConfigurationAndUser");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<ConfigurationAndUserResponse>> GetConfigurationAndUserAsync(UserRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateGetConfigurationAndUserRequest(body), ConfigurationAndUserResponse.DeserializeConfigurationAndUserResponse, cancellationToken);
        public Response<ConfigurationAndUserResponse> GetConfigurationAndUser(UserRequest body, CancellationToken cancellationToken = default) => Send(CreateGetConfigurationAndUserRequest(body), ConfigurationAndUserResponse.DeserializeConfigurationAndUserResponse, cancellationToken);

        /// <summary>
        /// The Guid collection is written as a JSON array in the body. The response list is read
        /// item by item, so its order follows the server's array, which need not match the
        /// request's order.
        /// </summary>
        internal HttpMessage CreateGetExerciseIdsWithAccomplishmentsRequest(IEnumerable<Guid> body)
        {
            var message = CreateMessage(RequestMethod.Post, "GetExerciseIdsWithAccomplishments");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<IReadOnlyList<ExerciseIdWithClientAccomplishment>>> GetExerciseIdsWithAccomplishmentsAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default) => SendAsync(CreateGetExerciseIdsWithAccomplishmentsRequest(body), e => ReadList(e, ExerciseIdWithClientAccomplishment.DeserializeExerciseIdWithClientAccomplishment), cancellationToken);

        /// <summary>
        /// This has the same body shape as the exercise variant above, with a different route and a
        /// different item type in the reply.
        /// </summary>
        internal HttpMessage CreateGetExplanationIdsWithFinishedInfosRequest(IEnumerable<Guid> body)
        {
            var message = CreateMessage(RequestMethod.Post, "GetExplanationIdsWithFinishedInfos");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<IReadOnlyList<ExplanationIdWithFinishedInfo>>> GetExplanationIdsWithFinishedInfosAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default) => SendAsync(CreateGetExplanationIdsWithFinishedInfosRequest(body), e => ReadList(e, ExplanationIdWithFinishedInfo.DeserializeExplanationIdWithFinishedInfo), cancellationToken);

        /// <summary>
        /// The Facebook token travels in the query string and is escaped, so any reserved
        /// characters in it arrive intact.
        /// </summary>
        internal HttpMessage CreateGetFacebookUserRequest(string facebookAccessToken)
        {
            var message = CreateMessage(RequestMethod.Get, "GetFacebookUser");
            AppendQuery(message, "facebookAccessToken", facebookAccessToken);
            return message;
        }
        public Task<Response<FacebookAuthResult>> GetFacebookUserAsync(string facebookAccessToken, CancellationToken cancellationToken = default) => SendAsync(CreateGetFacebookUserRequest(facebookAccessToken), FacebookAuthResult.DeserializeFacebookAuthResult, cancellationToken);

        /// <summary>
        /// userIdentifier is a string and may be null; the parameter is then omitted.
        /// </summary>
        internal HttpMessage CreateGetFollowersAndLeadersInfoRequest(string userIdentifier)
        {
            var message = CreateMessage(RequestMethod.Get, "GetFollowersAndLeadersInfo");
            AppendQuery(message, "userIdentifier", userIdentifier);
            return message;
        }
        public Task<Response<FollowersAndLeadersInfo>> GetFollowersAndLeadersInfoAsync(string userIdentifier, CancellationToken cancellationToken = default) => SendAsync(CreateGetFollowersAndLeadersInfoRequest(userIdentifier), FollowersAndLeadersInfo.DeserializeFollowersAndLeadersInfo, cancellationToken);

        /// <summary>
        /// This parameterless GET returns a StringHolder. An empty 2xx body gives a null Value, not
        /// a holder with an empty string.
        /// </summary>
        internal HttpMessage CreateGetForteCollaborationUrlRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetForteCollaborationUrl");
        }
        public Task<Response<StringHolder>> GetForteCollaborationUrlAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetForteCollaborationUrlRequest(), StringHolder.DeserializeStringHolder, cancellationToken);

        /// <summary>
        /// The request shape is the same as the collaboration URL above: no parameters, with the
        /// reply in a StringHolder.
        /// </summary>
        internal HttpMessage CreateGetFriendReferralUrlRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetFriendReferralUrl");
        }
        public Task<Response<StringHolder>> GetFriendReferralUrlAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetFriendReferralUrlRequest(), StringHolder.DeserializeStringHolder, cancellationToken);

        /// <summary>
        /// The query parameter is named just id. The name must match the server's parameter name
        /// exactly, because it is sent as written.
        /// </summary>
        internal HttpMessage CreateGetGeneralTrackByIdRequest(Guid id)
        {
            var message = CreateMessage(RequestMethod.Get, "GetGeneralTrackById");
            AppendQuery(message, "id", id);
            return message;
        }
        public Task<Response<ClientGeneralTrack>> GetGeneralTrackByIdAsync(Guid id, CancellationToken cancellationToken = default) => SendAsync(CreateGetGeneralTrackByIdRequest(id), ClientGeneralTrack.DeserializeClientGeneralTrack, cancellationToken);
        public Response<ClientGeneralTrack> GetGeneralTrackById(Guid id, CancellationToken cancellationToken = default) => Send(CreateGetGeneralTrackByIdRequest(id), ClientGeneralTrack.DeserializeClientGeneralTrack, cancellationToken);

        /// <summary>
        /// The Guid collection becomes the JSON body, and each array item in the reply is read into
        /// a GeneralTrackIdWithClientAccomplishment.
        /// </summary>
        internal HttpMessage CreateGetGeneralTrackIdsWithAccomplishmentsRequest(IEnumerable<Guid> body)
        {
            var message = CreateMessage(RequestMethod.Post, "GetGeneralTrackIdsWithAccomplishments");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<IReadOnlyList<GeneralTrackIdWithClientAccomplishment>>> GetGeneralTrackIdsWithAccomplishmentsAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default) => SendAsync(CreateGetGeneralTrackIdsWithAccomplishmentsRequest(body), e => ReadList(e, GeneralTrackIdWithClientAccomplishment.DeserializeGeneralTrackIdWithClientAccomplishment), cancellationToken);

        /// <summary>
        /// The playlist name is escaped into the query. A null name leaves the GET with no query.
        /// </summary>
        internal HttpMessage CreateGetGeneralTracksByPlaylistNameRequest(string playlistInternalName)
        {
            var message = CreateMessage(RequestMethod.Get, "GetGeneralTracksByPlaylistName");
            AppendQuery(message, "playlistInternalName", playlistInternalName);
            return message;
        }
        public Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetGeneralTracksByPlaylistNameAsync(string playlistInternalName, CancellationToken cancellationToken = default) => SendAsync(CreateGetGeneralTracksByPlaylistNameRequest(playlistInternalName), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);
        public Response<IReadOnlyList<ClientGeneralTrack>> GetGeneralTracksByPlaylistName(string playlistInternalName, CancellationToken cancellationToken = default) => Send(CreateGetGeneralTracksByPlaylistNameRequest(playlistInternalName), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);

        /// <summary>
        /// The instrument Guid is always sent, and the reply is read into ClientPublicInstrument.
        /// </summary>
        internal HttpMessage CreateGetInstrumentByIdRequest(Guid instrumentId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetInstrumentById");
            AppendQuery(message, "instrumentId", instrumentId);
            return message;
        }
        public Task<Response<ClientPublicInstrument>> GetInstrumentByIdAsync(Guid instrumentId, CancellationToken cancellationToken = default) => SendAsync(CreateGetInstrumentByIdRequest(instrumentId), ClientPublicInstrument.DeserializeClientPublicInstrument, cancellationToken);
        public Response<ClientPublicInstrument> GetInstrumentById(Guid instrumentId, CancellationToken cancellationToken = default) => Send(CreateGetInstrumentByIdRequest(instrumentId), ClientPublicInstrument.DeserializeClientPublicInstrument, cancellationToken);

        /// <summary>
        /// The route has no parameters, and the reply is an array of the same instrument model that
        /// GetInstrumentById returns.
        /// </summary>
        internal HttpMessage CreateGetInstrumentsRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetInstruments");
        }
        public Task<Response<IReadOnlyList<ClientPublicInstrument>>> GetInstrumentsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetInstrumentsRequest(), e => ReadList(e, ClientPublicInstrument.DeserializeClientPublicInstrument), cancellationToken);
        public Response<IReadOnlyList<ClientPublicInstrument>> GetInstruments(CancellationToken cancellationToken = default) => Send(CreateGetInstrumentsRequest(), e => ReadList(e, ClientPublicInstrument.DeserializeClientPublicInstrument), cancellationToken);

        /// <summary>
        /// The challenge leaderboard uses its own entry type, while the other leaderboard
        /// operations below share LeaderboardEntry.
        /// </summary>
        internal HttpMessage CreateGetLeaderboardForChallengeRequest(Guid challengeId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetLeaderboardForChallenge");
            AppendQuery(message, "challengeId", challengeId);
            return message;
        }
        public Task<Response<IReadOnlyList<ChallengeLeaderboardEntry>>> GetLeaderboardForChallengeAsync(Guid challengeId, CancellationToken cancellationToken = default) => SendAsync(CreateGetLeaderboardForChallengeRequest(challengeId), e => ReadList(e, ChallengeLeaderboardEntry.DeserializeChallengeLeaderboardEntry), cancellationToken);
        public Response<IReadOnlyList<ChallengeLeaderboardEntry>> GetLeaderboardForChallenge(Guid challengeId, CancellationToken cancellationToken = default) => Send(CreateGetLeaderboardForChallengeRequest(challengeId), e => ReadList(e, ChallengeLeaderboardEntry.DeserializeChallengeLeaderboardEntry), cancellationToken);

        /// <summary>
        /// Only the route and the Guid parameter name differ from the exercise, general track and
        /// level entry leaderboards that follow.
        /// </summary>
        internal HttpMessage CreateGetLeaderboardForChallengeEntryRequest(Guid challengeEntryId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetLeaderboardForChallengeEntry");
            AppendQuery(message, "challengeEntryId", challengeEntryId);
            return message;
        }
        public Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForChallengeEntryAsync(Guid challengeEntryId, CancellationToken cancellationToken = default) => SendAsync(CreateGetLeaderboardForChallengeEntryRequest(challengeEntryId), e => ReadList(e, LeaderboardEntry.DeserializeLeaderboardEntry), cancellationToken);
        public Response<IReadOnlyList<LeaderboardEntry>> GetLeaderboardForChallengeEntry(Guid challengeEntryId, CancellationToken cancellationToken = default) => Send(CreateGetLeaderboardForChallengeEntryRequest(challengeEntryId), e => ReadList(e, LeaderboardEntry.DeserializeLeaderboardEntry), cancellationToken);

        /// <summary>
        /// The exercise Guid is always sent, and the reply is read with the shared LeaderboardEntry
        /// deserializer.
        /// </summary>
        internal HttpMessage CreateGetLeaderboardForExerciseRequest(Guid exerciseId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetLeaderboardForExercise");
            AppendQuery(message, "exerciseId", exerciseId);
            return message;
        }
        public Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForExerciseAsync(Guid exerciseId, CancellationToken cancellationToken = default) => SendAsync(CreateGetLeaderboardForExerciseRequest(exerciseId), e => ReadList(e, LeaderboardEntry.DeserializeLeaderboardEntry), cancellationToken);

        /// <summary>
        /// This builder is identical in shape to its neighbours; generalTrackId is the only query
        /// value.
        /// </summary>
        internal HttpMessage CreateGetLeaderboardForGeneralTrackRequest(Guid generalTrackId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetLeaderboardForGeneralTrack");
            AppendQuery(message, "generalTrackId", generalTrackId);
            return message;
        }
        public Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForGeneralTrackAsync(Guid generalTrackId, CancellationToken cancellationToken = default) => SendAsync(CreateGetLeaderboardForGeneralTrackRequest(generalTrackId), e => ReadList(e, LeaderboardEntry.DeserializeLeaderboardEntry), cancellationToken);

        /// <summary>
        /// The levelEntryId Guid is always sent; both the async and sync forms read a
        /// LeaderboardEntry list.
        /// </summary>
        internal HttpMessage CreateGetLeaderboardForLevelEntryRequest(Guid levelEntryId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetLeaderboardForLevelEntry");
            AppendQuery(message, "levelEntryId", levelEntryId);
            return message;
        }
        public Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForLevelEntryAsync(Guid levelEntryId, CancellationToken cancellationToken = default) => SendAsync(CreateGetLeaderboardForLevelEntryRequest(levelEntryId), e => ReadList(e, LeaderboardEntry.DeserializeLeaderboardEntry), cancellationToken);
        public Response<IReadOnlyList<LeaderboardEntry>> GetLeaderboardForLevelEntry(Guid levelEntryId, CancellationToken cancellationToken = default) => Send(CreateGetLeaderboardForLevelEntryRequest(levelEntryId), e => ReadList(e, LeaderboardEntry.DeserializeLeaderboardEntry), cancellationToken);

        /// <summary>
        /// The lesson Guid is the only input, and the reply is one ClientFlatLesson.
        /// </summary>
        internal HttpMessage CreateGetLessonByIdRequest(Guid lessonId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetLessonById");
            AppendQuery(message, "lessonId", lessonId);
            return message;
        }
        public Task<Response<ClientFlatLesson>> GetLessonByIdAsync(Guid lessonId, CancellationToken cancellationToken = default) => SendAsync(CreateGetLessonByIdRequest(lessonId), ClientFlatLesson.DeserializeClientFlatLesson, cancellationToken);
        public Response<ClientFlatLesson> GetLessonById(Guid lessonId, CancellationToken cancellationToken = default) => Send(CreateGetLessonByIdRequest(lessonId), ClientFlatLesson.DeserializeClientFlatLesson, cancellationToken);

        /// <summary>
        /// This takes the same lessonId input as GetLessonById but returns progress.
        /// GetProgressForAllLessons returns the same model in list form.
        /// </summary>
        internal HttpMessage CreateGetLessonProgressRequest(Guid lessonId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetLessonProgress");
            AppendQuery(message, "lessonId", lessonId);
            return message;
        }
        public Task<Response<LessonProgressInfo>> GetLessonProgressAsync(Guid lessonId, CancellationToken cancellationToken = default) => SendAsync(CreateGetLessonProgressRequest(lessonId), LessonProgressInfo.DeserializeLessonProgressInfo, cancellationToken);
        public Response<LessonProgressInfo> GetLessonProgress(Guid lessonId, CancellationToken cancellationToken = default) => Send(CreateGetLessonProgressRequest(lessonId), LessonProgressInfo.DeserializeLessonProgressInfo, cancellationToken);

        /// <summary>
        /// This parameterless GET's reply is read into IntHolder; an empty 2xx body gives a null
        /// Value rather than zero.
        /// </summary>
        internal HttpMessage CreateGetMaxLevelOfDifficultyCategoriesRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetMaxLevelOfDifficultyCategories");
        }
        public Task<Response<IntHolder>> GetMaxLevelOfDifficultyCategoriesAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetMaxLevelOfDifficultyCategoriesRequest(), IntHolder.DeserializeIntHolder, cancellationToken);
        public Response<IntHolder> GetMaxLevelOfDifficultyCategories(CancellationToken cancellationToken = default) => Send(CreateGetMaxLevelOfDifficultyCategoriesRequest(), IntHolder.DeserializeIntHolder, cancellationToken);

        /// <summary>
        /// No parameters are sent with this GET.
        /// </summary>
        internal HttpMessage CreateGetMyAppStoreInstanceRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetMyAppStoreInstance");
        }
        public Task<Response<ClientAppStoreInstance>> GetMyAppStoreInstanceAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetMyAppStoreInstanceRequest(), ClientAppStoreInstance.DeserializeClientAppStoreInstance, cancellationToken);
        public Response<ClientAppStoreInstance> GetMyAppStoreInstance(CancellationToken cancellationToken = default) => Send(CreateGetMyAppStoreInstanceRequest(), ClientAppStoreInstance.DeserializeClientAppStoreInstance, cancellationToken);

        /// <summary>
        /// The Facebook token is sent in the query. The four GetMyFacebook builders differ only in
        /// route and reply model.
        /// </summary>
        internal HttpMessage CreateGetMyFacebookFriendsRequest(string facebookAccessToken)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyFacebookFriends");
            AppendQuery(message, "facebookAccessToken", facebookAccessToken);
            return message;
        }
        public Task<Response<FacebookFriendIEnumerableFacebookDelegationResult>> GetMyFacebookFriendsAsync(string facebookAccessToken, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyFacebookFriendsRequest(facebookAccessToken), FacebookFriendIEnumerableFacebookDelegationResult.DeserializeFacebookFriendIEnumerableFacebookDelegationResult, cancellationToken);
        public Response<FacebookFriendIEnumerableFacebookDelegationResult> GetMyFacebookFriends(string facebookAccessToken, CancellationToken cancellationToken = default) => Send(CreateGetMyFacebookFriendsRequest(facebookAccessToken), FacebookFriendIEnumerableFacebookDelegationResult.DeserializeFacebookFriendIEnumerableFacebookDelegationResult, cancellationToken);

        /// <summary>
        /// This uses the same token-in-query shape as GetMyFacebookFriends; the reply is a
        /// StringFacebookDelegationResult.
        /// </summary>
        internal HttpMessage CreateGetMyFacebookNameRequest(string facebookAccessToken)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyFacebookName");
            AppendQuery(message, "facebookAccessToken", facebookAccessToken);
            return message;
        }
        public Task<Response<StringFacebookDelegationResult>> GetMyFacebookNameAsync(string facebookAccessToken, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyFacebookNameRequest(facebookAccessToken), StringFacebookDelegationResult.DeserializeStringFacebookDelegationResult, cancellationToken);
        public Response<StringFacebookDelegationResult> GetMyFacebookName(string facebookAccessToken, CancellationToken cancellationToken = default) => Send(CreateGetMyFacebookNameRequest(facebookAccessToken), StringFacebookDelegationResult.DeserializeStringFacebookDelegationResult, cancellationToken);

        /// <summary>
        /// The token is escaped into the query, and the reply is read into the permissions
        /// delegation result.
        /// </summary>
        internal HttpMessage CreateGetMyFacebookPermissionsRequest(string facebookAccessToken)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyFacebookPermissions");
            AppendQuery(message, "facebookAccessToken", facebookAccessToken);
            return message;
        }
        public Task<Response<FacebookPermissionIEnumerableFacebookDelegationResult>> GetMyFacebookPermissionsAsync(string facebookAccessToken, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyFacebookPermissionsRequest(facebookAccessToken), FacebookPermissionIEnumerableFacebookDelegationResult.DeserializeFacebookPermissionIEnumerableFacebookDelegationResult, cancellationToken);
        public Response<FacebookPermissionIEnumerableFacebookDelegationResult> GetMyFacebookPermissions(string facebookAccessToken, CancellationToken cancellationToken = default) => Send(CreateGetMyFacebookPermissionsRequest(facebookAccessToken), FacebookPermissionIEnumerableFacebookDelegationResult.DeserializeFacebookPermissionIEnumerableFacebookDelegationResult, cancellationToken);

        /// <summary>
        /// This is the last of the four token-only Facebook builders, read into
        /// FacebookUserInfoFacebookDelegationResult.
        /// </summary>
        internal HttpMessage CreateGetMyFacebookUserInfoRequest(string facebookAccessToken)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyFacebookUserInfo");
            AppendQuery(message, "facebookAccessToken", facebookAccessToken);
            return message;
        }
        public Task<Response<FacebookUserInfoFacebookDelegationResult>> GetMyFacebookUserInfoAsync(string facebookAccessToken, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyFacebookUserInfoRequest(facebookAccessToken), FacebookUserInfoFacebookDelegationResult.DeserializeFacebookUserInfoFacebookDelegationResult, cancellationToken);
        public Response<FacebookUserInfoFacebookDelegationResult> GetMyFacebookUserInfo(string facebookAccessToken, CancellationToken cancellationToken = default) => Send(CreateGetMyFacebookUserInfoRequest(facebookAccessToken), FacebookUserInfoFacebookDelegationResult.DeserializeFacebookUserInfoFacebookDelegationResult, cancellationToken);

        /// <summary>
        /// The route has no parameters, and the reply array is read into ClientGeneralTrackGroup
        /// items.
        /// </summary>
        internal HttpMessage CreateGetMyFavoriteGeneralTrackGroupsRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetMyFavoriteGeneralTrackGroups");
        }
        public Task<Response<IReadOnlyList<ClientGeneralTrackGroup>>> GetMyFavoriteGeneralTrackGroupsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetMyFavoriteGeneralTrackGroupsRequest(), e => ReadList(e, ClientGeneralTrackGroup.DeserializeClientGeneralTrackGroup), cancellationToken);

        /// <summary>
        /// limit is optional. With null the server receives no limit parameter, and with 5 it
        /// receives limit=5.
        /// </summary>
        internal HttpMessage CreateGetMyFavoriteSongsRequest(int? limit = null)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyFavoriteSongs");
            AppendQuery(message, "limit", limit);
            return message;
        }
        public Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetMyFavoriteSongsAsync(int? limit = null, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyFavoriteSongsRequest(limit), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);

        /// <summary>
        /// This has the same optional limit as the other My list operations, and reads its reply as
        /// a list of User.
        /// </summary>
        internal HttpMessage CreateGetMyFollowersRequest(int? limit = null)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyFollowers");
            AppendQuery(message, "limit", limit);
            return message;
        }
        public Task<Response<IReadOnlyList<User>>> GetMyFollowersAsync(int? limit = null, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyFollowersRequest(limit), e => ReadList(e, User.DeserializeUser), cancellationToken);

        /// <summary>
        /// This is identical in shape to GetMyFollowers apart from the route.
        /// </summary>
        internal HttpMessage CreateGetMyLeadersRequest(int? limit = null)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyLeaders");
            AppendQuery(message, "limit", limit);
            return message;
        }
        public Task<Response<IReadOnlyList<User>>> GetMyLeadersAsync(int? limit = null, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyLeadersRequest(limit), e => ReadList(e, User.DeserializeUser), cancellationToken);

        /// <summary>
        /// iso639Key is sent first and campaignPathMarker second. The marker defaults to null and
        /// is then left out.
        /// </summary>
        internal HttpMessage CreateGetMyLearnPathNodesRequest(string iso639Key, string campaignPathMarker = null)
        {
            var message = CreateMessage(RequestMethod.Get, "GetMyLearnPathNodes");
            AppendQuery(message, "iso639Key", iso639Key);
            AppendQuery(message, "campaignPathMarker", campaignPathMarker);
            return message;
        }
        /// <summary>
        /// This reads an array of arrays: the outer ReadList maps each inner element through a
        /// second ReadList. The cast to IList&lt;LearnPathNode&gt; succeeds at runtime because
        /// ReadList returns a List&lt;T&gt;. An inner null becomes a null row, and [[a,b],[],[c]]
        /// gives three rows holding 2, 0 and 1 nodes.
        /// </summary>
        public Task<Response<IReadOnlyList<IList<LearnPathNode>>>> GetMyLearnPathNodesAsync(string iso639Key, string campaignPathMarker = null, CancellationToken cancellationToken = default) => SendAsync(CreateGetMyLearnPathNodesRequest(iso639Key, campaignPathMarker), e => ReadList(e, inner => (IList<LearnPathNode>)ReadList(inner, LearnPathNode.DeserializeLearnPathNode)), cancellationToken);
        public Response<IReadOnlyList<IList<LearnPathNode>>> GetMyLearnPathNodes(string iso639Key, string campaignPathMarker = null, CancellationToken cancellationToken = default) => Send(CreateGetMyLearnPathNodesRequest(iso639Key, campaignPathMarker), e => ReadList(e, inner => (IList<LearnPathNode>)ReadList(inner, LearnPathNode.DeserializeLearnPathNode)), cancellationToken);

        /// <summary>
        /// This parameterless GET's reply is read into PictureUrls, the same model that
        /// PrepareUserPictureUpdate returns.
        /// </summary>
        internal HttpMessage CreateGetPictureUrlsRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetPictureUrls");
        }
        public Task<Response<PictureUrls>> GetPictureUrlsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetPictureUrlsRequest(), PictureUrls.DeserializePictureUrls, cancellationToken);

        internal HttpMessage CreateGetPlayedSecondsOfLastDaysRequest(int days, string timeZoneId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetPlayedSecondsOfLastDays");
            // days is a non-nullable int and is always sent, through the int? overload, before
            // timeZoneId. For example, days 7 gives days=7.
            AppendQuery(message, "days", days);
            AppendQuery(message, "timeZoneId", timeZoneId);
            return message;
        }
        /// <summary>
        /// Items are read with GetInt32, which throws for a value that is not an integer or is
        /// outside the int range, such as 3000000000 or 1.5. A null item becomes 0 under ReadList's
        /// rule.
        /// </summary>
        public Task<Response<IReadOnlyList<int>>> GetPlayedSecondsOfLastDaysAsync(int days, string timeZoneId, CancellationToken cancellationToken = default) => SendAsync(CreateGetPlayedSecondsOfLastDaysRequest(days, timeZoneId), e => ReadList(e, item => item.GetInt32()), cancellationToken);
        public Response<IReadOnlyList<int>> GetPlayedSecondsOfLastDays(int days, string timeZoneId, CancellationToken cancellationToken = default) => Send(CreateGetPlayedSecondsOfLastDaysRequest(days, timeZoneId), e => ReadList(e, item => item.GetInt32()), cancellationToken);

        /// <summary>
        /// This parameterless GET reads its reply as ClientPlaylistGroup items.
        /// </summary>
        internal HttpMessage CreateGetPlaylistsWithLevelEntriesRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetPlaylistsWithLevelEntries");
        }
        public Task<Response<IReadOnlyList<ClientPlaylistGroup>>> GetPlaylistsWithLevelEntriesAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetPlaylistsWithLevelEntriesRequest(), e => ReadList(e, ClientPlaylistGroup.DeserializeClientPlaylistGroup), cancellationToken);

        /// <summary>
        /// The marker is optional. With null, the GET goes out with no query at all.
        /// </summary>
        internal HttpMessage CreateGetProgressForAllLessonsRequest(string campaignPathMarker = null)
        {
            var message = CreateMessage(RequestMethod.Get, "GetProgressForAllLessons");
            AppendQuery(message, "campaignPathMarker", campaignPathMarker);
            return message;
        }
        public Task<Response<IReadOnlyList<LessonProgressInfo>>> GetProgressForAllLessonsAsync(string campaignPathMarker = null, CancellationToken cancellationToken = default) => SendAsync(CreateGetProgressForAllLessonsRequest(campaignPathMarker), e => ReadList(e, LessonProgressInfo.DeserializeLessonProgressInfo), cancellationToken);
        public Response<IReadOnlyList<LessonProgressInfo>> GetProgressForAllLessons(string campaignPathMarker = null, CancellationToken cancellationToken = default) => Send(CreateGetProgressForAllLessonsRequest(campaignPathMarker), e => ReadList(e, LessonProgressInfo.DeserializeLessonProgressInfo), cancellationToken);

        /// <summary>
        /// This parameterless GET's reply is read into Configuration; the pipeline's own policies
        /// are the only extra headers on the request.
        /// </summary>
        internal HttpMessage CreateGetPublicConfigurationRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetPublicConfiguration");
        }
        public Task<Response<Configuration>> GetPublicConfigurationAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetPublicConfigurationRequest(), Configuration.DeserializeConfiguration, cancellationToken);
        public Response<Configuration> GetPublicConfiguration(CancellationToken cancellationToken = default) => Send(CreateGetPublicConfigurationRequest(), Configuration.DeserializeConfiguration, cancellationToken);

        /// <summary>
        /// The internal name is escaped into the query and the reply is one ClientPublicInstrument.
        /// </summary>
        internal HttpMessage CreateGetPublicInstrumentByInternalNameRequest(string instrumentInternalName)
        {
            var message = CreateMessage(RequestMethod.Get, "GetPublicInstrumentByInternalName");
            AppendQuery(message, "instrumentInternalName", instrumentInternalName);
            return message;
        }
        public Task<Response<ClientPublicInstrument>> GetPublicInstrumentByInternalNameAsync(string instrumentInternalName, CancellationToken cancellationToken = default) => SendAsync(CreateGetPublicInstrumentByInternalNameRequest(instrumentInternalName), ClientPublicInstrument.DeserializeClientPublicInstrument, cancellationToken);
        public Response<ClientPublicInstrument> GetPublicInstrumentByInternalName(string instrumentInternalName, CancellationToken cancellationToken = default) => Send(CreateGetPublicInstrumentByInternalNameRequest(instrumentInternalName), ClientPublicInstrument.DeserializeClientPublicInstrument, cancellationToken);

        /// <summary>
        /// This is the first of three parameterless onboarding routes that all read a list of
        /// ClientGeneralTrack.
        /// </summary>
        internal HttpMessage CreateGetPublicOnboardingSongsRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetPublicOnboardingSongs");
        }
        public Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetPublicOnboardingSongsRequest(), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);
        public Response<IReadOnlyList<ClientGeneralTrack>> GetPublicOnboardingSongs(CancellationToken cancellationToken = default) => Send(CreateGetPublicOnboardingSongsRequest(), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);

        /// <summary>
        /// Only the route name differs from the other two onboarding builders.
        /// </summary>
        internal HttpMessage CreateGetPublicOnboardingSongsBRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetPublicOnboardingSongsB");
        }
        public Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsBAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetPublicOnboardingSongsBRequest(), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);
        public Response<IReadOnlyList<ClientGeneralTrack>> GetPublicOnboardingSongsB(CancellationToken cancellationToken = default) => Send(CreateGetPublicOnboardingSongsBRequest(), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);

        /// <summary>
        /// This has the same shape as the two onboarding routes above.
        /// </summary>
        internal HttpMessage CreateGetPublicOnboardingSongsCRequest()
        {
            return CreateMessage(RequestMethod.Get, "GetPublicOnboardingSongsC");
        }
        public Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetPublicOnboardingSongsCAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetPublicOnboardingSongsCRequest(), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);
        public Response<IReadOnlyList<ClientGeneralTrack>> GetPublicOnboardingSongsC(CancellationToken cancellationToken = default) => Send(CreateGetPublicOnboardingSongsCRequest(), e => ReadList(e, ClientGeneralTrack.DeserializeClientGeneralTrack), cancellationToken);

        /// <summary>
        /// limit is a required int here and is always sent, while after is a string and is left out
        /// when null. A first-page request with after null and limit 20 produces just limit=20.
        /// </summary>
        internal HttpMessage CreateGetTeacherChatMessagesRequest(string after, int limit)
        {
            var message = CreateMessage(RequestMethod.Get, "GetTeacherChatMessages");
            AppendQuery(message, "after", after);
            // Because limit is a plain int, a value of 0 is still sent as limit=0 rather than
            // being omitted.
            AppendQuery(message, "limit", limit);
            return message;
        }
        public Task<Response<TeacherChatPaginatedMessages>> GetTeacherChatMessagesAsync(string after, int limit, CancellationToken cancellationToken = default) => SendAsync(CreateGetTeacherChatMessagesRequest(after, limit), TeacherChatPaginatedMessages.DeserializeTeacherChatPaginatedMessages, cancellationToken);

        /// <summary>
        /// The tutorial name is escaped into the query, and the reply is read into
        /// ClientTutorialEntry.
        /// </summary>
        internal HttpMessage CreateGetTutorialEntryRequest(string tutorialInternalName)
        {
            var message = CreateMessage(RequestMethod.Get, "GetTutorialEntry");
            AppendQuery(message, "tutorialInternalName", tutorialInternalName);
            return message;
        }
        public Task<Response<ClientTutorialEntry>> GetTutorialEntryAsync(string tutorialInternalName, CancellationToken cancellationToken = default) => SendAsync(CreateGetTutorialEntryRequest(tutorialInternalName), ClientTutorialEntry.DeserializeClientTutorialEntry, cancellationToken);

        /// <summary>
        /// The message is returned as built, with no parameters.
        /// </summary>
        internal HttpMessage CreateGetUserPremiumInfoRequest()
        {
            var message = CreateMessage(RequestMethod.Get, "GetUserPremiumInfo");
            return message;
        }
        public Task<Response<UserPremiumInfo>> GetUserPremiumInfoAsync(CancellationToken cancellationToken = default) => SendAsync(CreateGetUserPremiumInfoRequest(), UserPremiumInfo.DeserializeUserPremiumInfo, cancellationToken);
        public Response<UserPremiumInfo> GetUserPremiumInfo(CancellationToken cancellationToken = default) => Send(CreateGetUserPremiumInfoRequest(), UserPremiumInfo.DeserializeUserPremiumInfo, cancellationToken);

        /// <summary>
        /// userId is always sent, and the reply uses the same UserPremiumInfo model as the
        /// parameterless variant above.
        /// </summary>
        internal HttpMessage CreateGetUserPremiumInfoForUserRequest(Guid userId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetUserPremiumInfoForUser");
            AppendQuery(message, "userId", userId);
            return message;
        }
        public Task<Response<UserPremiumInfo>> GetUserPremiumInfoForUserAsync(Guid userId, CancellationToken cancellationToken = default) => SendAsync(CreateGetUserPremiumInfoForUserRequest(userId), UserPremiumInfo.DeserializeUserPremiumInfo, cancellationToken);
        public Response<UserPremiumInfo> GetUserPremiumInfoForUser(Guid userId, CancellationToken cancellationToken = default) => Send(CreateGetUserPremiumInfoForUserRequest(userId), UserPremiumInfo.DeserializeUserPremiumInfo, cancellationToken);

        /// <summary>
        /// The user Guid is the only query value, and the reply is read into UserStats.
        /// </summary>
        internal HttpMessage CreateGetUserStatsRequest(Guid userId)
        {
            var message = CreateMessage(RequestMethod.Get, "GetUserStats");
            AppendQuery(message, "userId", userId);
            return message;
        }
        public Task<Response<UserStats>> GetUserStatsAsync(Guid userId, CancellationToken cancellationToken = default) => SendAsync(CreateGetUserStatsRequest(userId), UserStats.DeserializeUserStats, cancellationToken);
        public Response<UserStats> GetUserStats(Guid userId, CancellationToken cancellationToken = default) => Send(CreateGetUserStatsRequest(userId), UserStats.DeserializeUserStats, cancellationToken);

        /// <summary>
        /// This builder mixes both inputs: the name goes to the query, and the FellowshipRequest
        /// collection goes to the body as a JSON array.
        /// </summary>
        internal HttpMessage CreateGetUsersForFellowshipRequestsRequest(string userFacebookName, IEnumerable<FellowshipRequest> body)
        {
            var message = CreateMessage(RequestMethod.Post, "GetUsersForFellowshipRequests");
            AppendQuery(message, "userFacebookName", userFacebookName);
            // The body is added after the query, so the Content-Type header is set only on this
            // message and not on any query-only request.
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<IReadOnlyList<User>>> GetUsersForFellowshipRequestsAsync(string userFacebookName, IEnumerable<FellowshipRequest> body, CancellationToken cancellationToken = default) => SendAsync(CreateGetUsersForFellowshipRequestsRequest(userFacebookName, body), e => ReadList(e, User.DeserializeUser), cancellationToken);
        public Response<IReadOnlyList<User>> GetUsersForFellowshipRequests(string userFacebookName, IEnumerable<FellowshipRequest> body, CancellationToken cancellationToken = default) => Send(CreateGetUsersForFellowshipRequestsRequest(userFacebookName, body), e => ReadList(e, User.DeserializeUser), cancellationToken);

        /// <summary>
        /// There are no parameters and no value is expected. The POST is sent with the Accept
        /// header only and no Content-Type, since SetJsonBody is not called.
        /// </summary>
        internal HttpMessage CreateInvalidateSubscriptionStateRequest()
        {
            var message = CreateMessage(RequestMethod.Post, "InvalidateSubscriptionState");
            return message;
        }
        public Task<Response> InvalidateSubscriptionStateAsync(CancellationToken cancellationToken = default) => SendAsync(CreateInvalidateSubscriptionStateRequest(), cancellationToken);
        public Response InvalidateSubscriptionState(CancellationToken cancellationToken = default) => Send(CreateInvalidateSubscriptionStateRequest(), cancellationToken);

        /// <summary>
        /// This has the same shape as InvalidateSubscriptionState: an empty POST whose only result
        /// is its status.
        /// </summary>
        internal HttpMessage CreateInvalidateUserCacheRequest()
        {
            return CreateMessage(RequestMethod.Post, "InvalidateUserCache");
        }
        public Task<Response> InvalidateUserCacheAsync(CancellationToken cancellationToken = default) => SendAsync(CreateInvalidateUserCacheRequest(), cancellationToken);
        public Response InvalidateUserCache(CancellationToken cancellationToken = default) => Send(CreateInvalidateUserCacheRequest(), cancellationToken);

        /// <summary>
        /// This parameterless GET's answer arrives in a BoolHolder.
        /// </summary>
        internal HttpMessage CreateIsPreferredLearningMethodQuestionShownRequest()
        {
            return CreateMessage(RequestMethod.Get, "IsPreferredLearningMethodQuestionShown");
        }
        public Task<Response<BoolHolder>> IsPreferredLearningMethodQuestionShownAsync(CancellationToken cancellationToken = default) => SendAsync(CreateIsPreferredLearningMethodQuestionShownRequest(), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// This has the same shape as the previous builder, with the answer again wrapped in a
        /// BoolHolder.
        /// </summary>
        internal HttpMessage CreateIsTeacherAiChatEnabledRequest()
        {
            return CreateMessage(RequestMethod.Get, "IsTeacherAiChatEnabled");
        }
        public Task<Response<BoolHolder>> IsTeacherAiChatEnabledAsync(CancellationToken cancellationToken = default) => SendAsync(CreateIsTeacherAiChatEnabledRequest(), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// nickname defaults to null. With null, the GET goes out without any query parameter.
        /// </summary>
        internal HttpMessage CreateIsUserNicknamePresentRequest(string nickname = null)
        {
            var message = CreateMessage(RequestMethod.Get, "IsUserNicknamePresent");
            AppendQuery(message, "nickname", nickname);
            return message;
        }
        public Task<Response<BoolHolder>> IsUserNicknamePresentAsync(string nickname = null, CancellationToken cancellationToken = default) => SendAsync(CreateIsUserNicknamePresentRequest(nickname), BoolHolder.DeserializeBoolHolder, cancellationToken);
        public Response<BoolHolder> IsUserNicknamePresent(string nickname = null, CancellationToken cancellationToken = default) => Send(CreateIsUserNicknamePresentRequest(nickname), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// The message is returned as built, with no parameters.
        /// </summary>
        internal HttpMessage CreateIsUserPremiumRequest()
        {
            var message = CreateMessage(RequestMethod.Get, "IsUserPremium");
            return message;
        }
        public Task<Response<BoolHolder>> IsUserPremiumAsync(CancellationToken cancellationToken = default) => SendAsync(CreateIsUserPremiumRequest(), BoolHolder.DeserializeBoolHolder, cancellationToken);
        public Response<BoolHolder> IsUserPremium(CancellationToken cancellationToken = default) => Send(CreateIsUserPremiumRequest(), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// The email and code travel in the query string, escaped, rather than in a body. The
        /// result is read only from a 2xx reply.
        /// </summary>
        internal HttpMessage CreateLoginPasswordlessRequest(string email, string code)
        {
            var message = CreateMessage(RequestMethod.Post, "LoginPasswordless");
            AppendQuery(message, "email", email);
            AppendQuery(message, "code", code);
            return message;
        }
        public Task<Response<PasswordlessAuthResult>> LoginPasswordlessAsync(string email, string code, CancellationToken cancellationToken = default) => SendAsync(CreateLoginPasswordlessRequest(email, code), PasswordlessAuthResult.DeserializePasswordlessAuthResult, cancellationToken);

        /// <summary>
        /// This POST has neither a query nor a body.
        /// </summary>
        internal HttpMessage CreatePrepareUserPictureUpdateRequest()
        {
            return CreateMessage(RequestMethod.Post, "PrepareUserPictureUpdate");
        }
        public Task<Response<PictureUrls>> PrepareUserPictureUpdateAsync(CancellationToken cancellationToken = default) => SendAsync(CreatePrepareUserPictureUpdateRequest(), PictureUrls.DeserializePictureUrls, cancellationToken);
        public Response<PictureUrls> PrepareUserPictureUpdate(CancellationToken cancellationToken = default) => Send(CreatePrepareUserPictureUpdateRequest(), PictureUrls.DeserializePictureUrls, cancellationToken);

        /// <summary>
        /// Both tokens are sent as escaped query values, in the order jwt then
        /// anonymousRefreshToken.
        /// </summary>
        internal HttpMessage CreateRefreshAnonymousAccessTokenRequest(string jwt, string anonymousRefreshToken)
        {
            var message = CreateMessage(RequestMethod.Post, "RefreshAnonymousAccessToken");
            AppendQuery(message, "jwt", jwt);
            AppendQuery(message, "anonymousRefreshToken", anonymousRefreshToken);
            return message;
        }
        /// <summary>
        /// noValueOn401 makes a rejected refresh a normal result. ReadValue skips CheckStatus for a
        /// 401 and returns a null Value with Status 401, so callers test Value or Status instead of
        /// catching an exception. Any other failing status still throws.
        /// </summary>
        public Task<Response<AnonymousAuthResult>> RefreshAnonymousAccessTokenAsync(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default) => SendAsync(CreateRefreshAnonymousAccessTokenRequest(jwt, anonymousRefreshToken), AnonymousAuthResult.DeserializeAnonymousAuthResult, cancellationToken, noValueOn401: true);

        /// <summary>
        /// This has the same two query values as RefreshAnonymousAccessToken, on a different route.
        /// </summary>
        internal HttpMessage CreateRefreshAnonymousJwtRequest(string jwt, string anonymousRefreshToken)
        {
            var message = CreateMessage(RequestMethod.Post, "RefreshAnonymousJwt");
            AppendQuery(message, "jwt", jwt);
            AppendQuery(message, "anonymousRefreshToken", anonymousRefreshToken);
            return message;
        }
        public Task<Response<AnonymousAuthResult>> RefreshAnonymousJwtAsync(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default) => SendAsync(CreateRefreshAnonymousJwtRequest(jwt, anonymousRefreshToken), AnonymousAuthResult.DeserializeAnonymousAuthResult, cancellationToken, noValueOn401: true);
        /// <summary>
        /// The synchronous form passes the same flag, so both forms treat a 401 identically.
        /// </summary>
        public Response<AnonymousAuthResult> RefreshAnonymousJwt(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default) => Send(CreateRefreshAnonymousJwtRequest(jwt, anonymousRefreshToken), AnonymousAuthResult.DeserializeAnonymousAuthResult, cancellationToken, noValueOn401: true);

        /// <summary>
        /// The body is a bare string. SetJsonBody writes it as a quoted JSON string, so a quote
        /// inside the value is sent escaped.
        /// </summary>
        internal HttpMessage CreateRefreshAppleTokenRequest(string body)
        {
            var message = CreateMessage(RequestMethod.Post, "RefreshAppleToken");
            SetJsonBody(message, body);
            return message;
        }
        /// <summary>
        /// This uses the same 401 handling as the other refresh operations: a 401 returns a null
        /// Value with Status 401 instead of throwing.
        /// </summary>
        public Task<Response<AppleAuthResult>> RefreshAppleTokenAsync(string body, CancellationToken cancellationToken = default) => SendAsync(CreateRefreshAppleTokenRequest(body), AppleAuthResult.DeserializeAppleAuthResult, cancellationToken, noValueOn401: true);
        public Response<AppleAuthResult> RefreshAppleToken(string body, CancellationToken cancellationToken = default) => Send(CreateRefreshAppleTokenRequest(body), AppleAuthResult.DeserializeAppleAuthResult, cancellationToken, noValueOn401: true);

        /// <summary>
        /// The JWT and refresh token go into the query in that order, and both are escaped.
        /// </summary>
        internal HttpMessage CreateRefreshPasswordlessJwtRequest(string jwt, string passwordlessRefreshToken)
        {
            var message = CreateMessage(RequestMethod.Post, "RefreshPasswordlessJwt");
            AppendQuery(message, "jwt", jwt);
            AppendQuery(message, "passwordlessRefreshToken", passwordlessRefreshToken);
            return message;
        }
        /// <summary>
        /// This also sets noValueOn401, which makes it the fourth operation where a 401 is returned
        /// rather than thrown.
        /// </summary>
        public Task<Response<PasswordlessAuthResult>> RefreshPasswordlessJwtAsync(string jwt, string passwordlessRefreshToken, CancellationToken cancellationToken = default) => SendAsync(CreateRefreshPasswordlessJwtRequest(jwt, passwordlessRefreshToken), PasswordlessAuthResult.DeserializePasswordlessAuthResult, cancellationToken, noValueOn401: true);

        /// <summary>
        /// This is the first of two builders for the same route. It sends at most three parameters,
        /// and notificationHubRegistrationId is optional. C# overload resolution picks it for calls
        /// with two or three values, and picks the five-parameter builder for calls that also pass
        /// splitTestTag.
        /// </summary>
        internal HttpMessage CreateRegisterForAzureNotificationHubRequest(Guid appCenterId, string pushToken, string notificationHubRegistrationId = null)
        {
            var message = CreateMessage(RequestMethod.Post, "RegisterForAzureNotificationHub");
            AppendQuery(message, "appCenterId", appCenterId);
            AppendQuery(message, "pushToken", pushToken);
            AppendQuery(message, "notificationHubRegistrationId", notificationHubRegistrationId);
            return message;
        }
        public Task<Response<PushRegistrationInfo>> RegisterForAzureNotificationHubAsync(Guid appCenterId, string pushToken, string notificationHubRegistrationId = null, CancellationToken cancellationToken = default) => SendAsync(CreateRegisterForAzureNotificationHubRequest(appCenterId, pushToken, notificationHubRegistrationId), PushRegistrationInfo.DeserializePushRegistrationInfo, cancellationToken);
        public Response<PushRegistrationInfo> RegisterForAzureNotificationHub(Guid appCenterId, string pushToken, string notificationHubRegistrationId = null, CancellationToken cancellationToken = default) => Send(CreateRegisterForAzureNotificationHubRequest(appCenterId, pushToken, notificationHubRegistrationId), PushRegistrationInfo.DeserializePushRegistrationInfo, cancellationToken);

        /// <summary>
        /// splitTestTag has no default, so any call that passes it binds here. utcOffsetInHours is
        /// appended last and dropped when null.
        /// </summary>
        internal HttpMessage CreateRegisterForAzureNotificationHubRequest(Guid appCenterId, string pushToken, string notificationHubRegistrationId, string splitTestTag, int? utcOffsetInHours = null)
        {
            var message = CreateMessage(RequestMethod.Post, "RegisterForAzureNotificationHub");
            AppendQuery(message, "appCenterId", appCenterId);
            AppendQuery(message, "pushToken", pushToken);
            AppendQuery(message, "notificationHubRegistrationId", notificationHubRegistrationId);
            AppendQuery(message, "splitTestTag", splitTestTag);
            // An offset of -5 is sent as utcOffsetInHours=-5, using the invariant minus sign.
            AppendQuery(message, "utcOffsetInHours", utcOffsetInHours);
            return message;
        }
        /// <summary>
        /// Both overloads read the same PushRegistrationInfo model, so callers get the same result
        /// type whichever overload they use.
        /// </summary>
        public Task<Response<PushRegistrationInfo>> RegisterForAzureNotificationHubAsync(Guid appCenterId, string pushToken, string notificationHubRegistrationId, string splitTestTag, int? utcOffsetInHours = null, CancellationToken cancellationToken = default) => SendAsync(CreateRegisterForAzureNotificationHubRequest(appCenterId, pushToken, notificationHubRegistrationId, splitTestTag, utcOffsetInHours), PushRegistrationInfo.DeserializePushRegistrationInfo, cancellationToken);

        /// <summary>
        /// This DELETE carries the device Guid in the query. Success is any 2xx, and nothing is
        /// read from the reply.
        /// </summary>
        internal HttpMessage CreateRemoveCurrentUserFromDeviceRequest(Guid appCenterId)
        {
            var message = CreateMessage(RequestMethod.Delete, "RemoveCurrentUserFromDevice");
            AppendQuery(message, "appCenterId", appCenterId);
            return message;
        }
        public Task<Response> RemoveCurrentUserFromDeviceAsync(Guid appCenterId, CancellationToken cancellationToken = default) => SendAsync(CreateRemoveCurrentUserFromDeviceRequest(appCenterId), cancellationToken);
        public Response RemoveCurrentUserFromDevice(Guid appCenterId, CancellationToken cancellationToken = default) => Send(CreateRemoveCurrentUserFromDeviceRequest(appCenterId), cancellationToken);

        /// <summary>
        /// The Guid is always sent with the DELETE, and the answer is a BoolHolder.
        /// </summary>
        internal HttpMessage CreateRemoveFavoriteGeneralTrackGroupFromUserRequest(Guid generalTrackGroupId)
        {
            var message = CreateMessage(RequestMethod.Delete, "RemoveFavoriteGeneralTrackGroupFromUser");
            AppendQuery(message, "generalTrackGroupId", generalTrackGroupId);
            return message;
        }
        public Task<Response<BoolHolder>> RemoveFavoriteGeneralTrackGroupFromUserAsync(Guid generalTrackGroupId, CancellationToken cancellationToken = default) => SendAsync(CreateRemoveFavoriteGeneralTrackGroupFromUserRequest(generalTrackGroupId), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// This has the same shape as the group removal above, with generalTrackId as the only
        /// query value.
        /// </summary>
        internal HttpMessage CreateRemoveFavoriteSongFromUserRequest(Guid generalTrackId)
        {
            var message = CreateMessage(RequestMethod.Delete, "RemoveFavoriteSongFromUser");
            AppendQuery(message, "generalTrackId", generalTrackId);
            return message;
        }
        public Task<Response<BoolHolder>> RemoveFavoriteSongFromUserAsync(Guid generalTrackId, CancellationToken cancellationToken = default) => SendAsync(CreateRemoveFavoriteSongFromUserRequest(generalTrackId), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// lastMessageId may be null and is then omitted, while the bool is always present.
        /// </summary>
        internal HttpMessage CreateReportTeacherChatClosedRequest(string lastMessageId, bool chatWasConsideredHelpful)
        {
            var message = CreateMessage(RequestMethod.Post, "ReportTeacherChatClosed");
            AppendQuery(message, "lastMessageId", lastMessageId);
            // The bool goes through the bool? overload and is always sent in lowercase: false
            // gives chatWasConsideredHelpful=false.
            AppendQuery(message, "chatWasConsideredHelpful", chatWasConsideredHelpful);
            return message;
        }
        public Task<Response> ReportTeacherChatClosedAsync(string lastMessageId, bool chatWasConsideredHelpful, CancellationToken cancellationToken = default) => SendAsync(CreateReportTeacherChatClosedRequest(lastMessageId, chatWasConsideredHelpful), cancellationToken);

        /// <summary>
        /// This POST has no parameters and no body.
        /// </summary>
        internal HttpMessage CreateRunAssistantRequest()
        {
            return CreateMessage(RequestMethod.Post, "RunAssistant");
        }
        /// <summary>
        /// The reply is read into TeacherChatAssistantResponse, the same type that
        /// CheckAssistantStatus returns.
        /// </summary>
        public Task<Response<TeacherChatAssistantResponse>> RunAssistantAsync(CancellationToken cancellationToken = default) => SendAsync(CreateRunAssistantRequest(), TeacherChatAssistantResponse.DeserializeTeacherChatAssistantResponse, cancellationToken);

        /// <summary>
        /// The order in the URI is language code, then search term. Both are strings, so a null
        /// search term leaves only the language code.
        /// </summary>
        internal HttpMessage CreateSearchGeneralTracksRequest(string iso639KeyLanguageCode, string searchTerm)
        {
            var message = CreateMessage(RequestMethod.Get, "SearchGeneralTracks");
            AppendQuery(message, "iso639KeyLanguageCode", iso639KeyLanguageCode);
            AppendQuery(message, "searchTerm", searchTerm);
            return message;
        }
        public Task<Response<IReadOnlyList<GeneralTrackSearchResult>>> SearchGeneralTracksAsync(string iso639KeyLanguageCode, string searchTerm, CancellationToken cancellationToken = default) => SendAsync(CreateSearchGeneralTracksRequest(iso639KeyLanguageCode, searchTerm), e => ReadList(e, GeneralTrackSearchResult.DeserializeGeneralTrackSearchResult), cancellationToken);
        public Response<IReadOnlyList<GeneralTrackSearchResult>> SearchGeneralTracks(string iso639KeyLanguageCode, string searchTerm, CancellationToken cancellationToken = default) => Send(CreateSearchGeneralTracksRequest(iso639KeyLanguageCode, searchTerm), e => ReadList(e, GeneralTrackSearchResult.DeserializeGeneralTrackSearchResult), cancellationToken);

        /// <summary>
        /// The search term is escaped, so spaces and ampersands in it stay inside the single
        /// parameter.
        /// </summary>
        internal HttpMessage CreateSearchUsersRequest(string searchTerm)
        {
            var message = CreateMessage(RequestMethod.Get, "SearchUsers");
            AppendQuery(message, "searchTerm", searchTerm);
            return message;
        }
        public Task<Response<IReadOnlyList<UserSearchResult>>> SearchUsersAsync(string searchTerm, CancellationToken cancellationToken = default) => SendAsync(CreateSearchUsersRequest(searchTerm), e => ReadList(e, UserSearchResult.DeserializeUserSearchResult), cancellationToken);
        public Response<IReadOnlyList<UserSearchResult>> SearchUsers(string searchTerm, CancellationToken cancellationToken = default) => Send(CreateSearchUsersRequest(searchTerm), e => ReadList(e, UserSearchResult.DeserializeUserSearchResult), cancellationToken);

        /// <summary>
        /// The email is the only query value; a null email sends the POST with no query.
        /// </summary>
        internal HttpMessage CreateSendNewPasswordlessCodeRequest(string email)
        {
            var message = CreateMessage(RequestMethod.Post, "SendNewPasswordlessCode");
            AppendQuery(message, "email", email);
            return message;
        }
        public Task<Response<BoolHolder>> SendNewPasswordlessCodeAsync(string email, CancellationToken cancellationToken = default) => SendAsync(CreateSendNewPasswordlessCodeRequest(email), BoolHolder.DeserializeBoolHolder, cancellationToken);

        /// <summary>
        /// The chat message request is written as the JSON body, and the reply is read into
        /// TeacherChatMessageResponse.
        /// </summary>
        internal HttpMessage CreateSendTeacherChatMessageRequest(TeacherChatMessageRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "SendTeacherChatMessage");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<TeacherChatMessageResponse>> SendTeacherChatMessageAsync(TeacherChatMessageRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateSendTeacherChatMessageRequest(body), TeacherChatMessageResponse.DeserializeTeacherChatMessageResponse, cancellationToken);

        /// <summary>
        /// The Apple creation request is the body. There is no 401 rule here, so a 401 throws,
        /// unlike RefreshAppleToken.
        /// </summary>
        internal HttpMessage CreateSignInWithAppleRequest(AppleUserCreationRequest body)
        {
            var message = CreateMessage(RequestMethod.Post, "SignInWithApple");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<AppleAuthResult>> SignInWithAppleAsync(AppleUserCreationRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateSignInWithAppleRequest(body), AppleAuthResult.DeserializeAppleAuthResult, cancellationToken);
        public Response<AppleAuthResult> SignInWithApple(AppleUserCreationRequest body, CancellationToken cancellationToken = default) => Send(CreateSignInWithAppleRequest(body), AppleAuthResult.DeserializeAppleAuthResult, cancellationToken);

        /// <summary>
        /// This parameterless GET's suggestion arrives in a StringHolder.
        /// </summary>
        internal HttpMessage CreateSuggestNewUserNicknameRequest()
        {
            return CreateMessage(RequestMethod.Get, "SuggestNewUserNickname");
        }
        public Task<Response<StringHolder>> SuggestNewUserNicknameAsync(CancellationToken cancellationToken = default) => SendAsync(CreateSuggestNewUserNicknameRequest(), StringHolder.DeserializeStringHolder, cancellationToken);
        public Response<StringHolder> SuggestNewUserNickname(CancellationToken cancellationToken = default) => Send(CreateSuggestNewUserNicknameRequest(), StringHolder.DeserializeStringHolder, cancellationToken);

        /// <summary>
        /// Only the body is sent.
        /// </summary>
        internal HttpMessage CreateUnfollowUsersRequest(IEnumerable<Guid> body)
        {
            var message = CreateMessage(RequestMethod.Post, "UnfollowUsers");
            SetJsonBody(message, body);
            return message;
        }
        /// <summary>
        /// Nothing is read back from the reply. A 2xx completes the task whatever the body
        /// contains.
        /// </summary>
        public Task<Response> UnfollowUsersAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default) => SendAsync(CreateUnfollowUsersRequest(body), cancellationToken);

        /// <summary>
        /// This PUT sends userId and then facebookAccessToken in the query. The Guid is always
        /// present, and the token is dropped when null.
        /// </summary>
        internal HttpMessage CreateUpdateFacebookIdForAuth0UserRequest(Guid userId, string facebookAccessToken)
        {
            var message = CreateMessage(RequestMethod.Put, "UpdateFacebookIdForAuth0User");
            AppendQuery(message, "userId", userId);
            AppendQuery(message, "facebookAccessToken", facebookAccessToken);
            return message;
        }
        public Task<Response<User>> UpdateFacebookIdForAuth0UserAsync(Guid userId, string facebookAccessToken, CancellationToken cancellationToken = default) => SendAsync(CreateUpdateFacebookIdForAuth0UserRequest(userId, facebookAccessToken), User.DeserializeUser, cancellationToken);
        public Response<User> UpdateFacebookIdForAuth0User(Guid userId, string facebookAccessToken, CancellationToken cancellationToken = default) => Send(CreateUpdateFacebookIdForAuth0UserRequest(userId, facebookAccessToken), User.DeserializeUser, cancellationToken);

        /// <summary>
        /// This PUT's only input is the JSON body, and the reply is read into FacebookAuthResult.
        /// </summary>
        internal HttpMessage CreateUpdateFacebookUserRequest(FacebookUserUpdateRequest body)
        {
            var message = CreateMessage(RequestMethod.Put, "UpdateFacebookUser");
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<FacebookAuthResult>> UpdateFacebookUserAsync(FacebookUserUpdateRequest body, CancellationToken cancellationToken = default) => SendAsync(CreateUpdateFacebookUserRequest(body), FacebookAuthResult.DeserializeFacebookAuthResult, cancellationToken);

        /// <summary>
        /// A value of true gives hasNewsletter=true in the query.
        /// </summary>
        internal HttpMessage CreateUpdateHasNewsletterRequest(bool hasNewsletter)
        {
            var message = CreateMessage(RequestMethod.Put, "UpdateHasNewsletter");
            // The plain bool is always sent, so this PUT always states the newsletter choice
            // explicitly.
            AppendQuery(message, "hasNewsletter", hasNewsletter);
            return message;
        }
        public Task<Response<User>> UpdateHasNewsletterAsync(bool hasNewsletter, CancellationToken cancellationToken = default) => SendAsync(CreateUpdateHasNewsletterRequest(hasNewsletter), User.DeserializeUser, cancellationToken);
        public Response<User> UpdateHasNewsletter(bool hasNewsletter, CancellationToken cancellationToken = default) => Send(CreateUpdateHasNewsletterRequest(hasNewsletter), User.DeserializeUser, cancellationToken);

        /// <summary>
        /// The userId is sent in the query, while the new nickname travels inside a StringHolder
        /// body written by the model's own writer.
        /// </summary>
        internal HttpMessage CreateUpdateUserNicknameRequest(Guid userId, StringHolder body)
        {
            var message = CreateMessage(RequestMethod.Put, "UpdateUserNickname");
            AppendQuery(message, "userId", userId);
            // The body is added after the query value, so the message carries both a query and a
            // Content-Type header.
            SetJsonBody(message, body);
            return message;
        }
        public Task<Response<User>> UpdateUserNicknameAsync(Guid userId, StringHolder body, CancellationToken cancellationToken = default) => SendAsync(CreateUpdateUserNicknameRequest(userId, body), User.DeserializeUser, cancellationToken);
        public Response<User> UpdateUserNickname(Guid userId, StringHolder body, CancellationToken cancellationToken = default) => Send(CreateUpdateUserNicknameRequest(userId, body), User.DeserializeUser, cancellationToken);

        /// <summary>
        /// The URL is a query value and is escaped: its colon and slashes become %3A and %2F, so
        /// the server receives the whole URL as one parameter.
        /// </summary>
        internal HttpMessage CreateUpdateUserPictureUrlRequest(string userPictureUrl)
        {
            var message = CreateMessage(RequestMethod.Put, "UpdateUserPictureUrl");
            AppendQuery(message, "userPictureUrl", userPictureUrl);
            return message;
        }
        public Task<Response<User>> UpdateUserPictureUrlAsync(string userPictureUrl, CancellationToken cancellationToken = default) => SendAsync(CreateUpdateUserPictureUrlRequest(userPictureUrl), User.DeserializeUser, cancellationToken);
        /// <summary>
        /// The sync and async forms differ only in the send helper they call, so both produce the
        /// same request and the same User result.
        /// </summary>
        public Response<User> UpdateUserPictureUrl(string userPictureUrl, CancellationToken cancellationToken = default) => Send(CreateUpdateUserPictureUrlRequest(userPictureUrl), User.DeserializeUser, cancellationToken);
    }
}
