// The operations of the Taltatra service that the app calls and the other TaltatraClient parts
// lack, in the same form as those parts. TaltatraRestClient builds their requests.

#nullable disable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.RestClient.Proxy
{
    public partial class TaltatraClient
    {
        /// <summary> Adds a song to the favourites of the current user; the value is false when it already was one. </summary>
        /// <param name="generalTrackId"> The general track identifier. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> AssignFavoriteSongToUserAsync(Guid generalTrackId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.AssignFavoriteSongToUser");
            scope.Start();
            try
            {
                return await RestClient.AssignFavoriteSongToUserAsync(generalTrackId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Removes a song from the favourites of the current user. </summary>
        /// <param name="generalTrackId"> The general track identifier. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> RemoveFavoriteSongFromUserAsync(Guid generalTrackId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RemoveFavoriteSongFromUser");
            scope.Start();
            try
            {
                return await RestClient.RemoveFavoriteSongFromUserAsync(generalTrackId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the favourite songs of the current user, latest first. </summary>
        /// <param name="limit"> The maximum number of songs, or null for all. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientGeneralTrack>>> GetMyFavoriteSongsAsync(int? limit = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFavoriteSongs");
            scope.Start();
            try
            {
                return await RestClient.GetMyFavoriteSongsAsync(limit, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Adds a song group to the favourites of the current user; the value is false when it already was one. </summary>
        /// <param name="generalTrackGroupId"> The general track group identifier. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> AssignFavoriteGeneralTrackGroupToUserAsync(Guid generalTrackGroupId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.AssignFavoriteGeneralTrackGroupToUser");
            scope.Start();
            try
            {
                return await RestClient.AssignFavoriteGeneralTrackGroupToUserAsync(generalTrackGroupId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Removes a song group from the favourites of the current user. </summary>
        /// <param name="generalTrackGroupId"> The general track group identifier. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> RemoveFavoriteGeneralTrackGroupFromUserAsync(Guid generalTrackGroupId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RemoveFavoriteGeneralTrackGroupFromUser");
            scope.Start();
            try
            {
                return await RestClient.RemoveFavoriteGeneralTrackGroupFromUserAsync(generalTrackGroupId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the favourite song groups of the current user. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientGeneralTrackGroup>>> GetMyFavoriteGeneralTrackGroupsAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFavoriteGeneralTrackGroups");
            scope.Start();
            try
            {
                return await RestClient.GetMyFavoriteGeneralTrackGroupsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets all playlists with their song groups. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<ClientGeneralTrackGroupPlaylist>>> GetAllPlaylistsWithGeneralTrackGroupsAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetAllPlaylistsWithGeneralTrackGroups");
            scope.Start();
            try
            {
                return await RestClient.GetAllPlaylistsWithGeneralTrackGroupsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the accomplishments and personal highscores of the current user for the given general tracks. </summary>
        /// <param name="body"> The general track identifiers. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<GeneralTrackIdWithClientAccomplishment>>> GetGeneralTrackIdsWithAccomplishmentsAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetGeneralTrackIdsWithAccomplishments");
            scope.Start();
            try
            {
                return await RestClient.GetGeneralTrackIdsWithAccomplishmentsAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Creates a result of the current user for a general track. </summary>
        /// <param name="body"> The result to create. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<ClientGeneralTrackResultClientResultCreationResponse>> CreateGeneralTrackResultAsync(GeneralTrackResultCreationRequest body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateGeneralTrackResult");
            scope.Start();
            try
            {
                return await RestClient.CreateGeneralTrackResultAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Get the leaderboard for a general track (with the top result for each user). </summary>
        /// <param name="generalTrackId"> The general track identifier. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<LeaderboardEntry>>> GetLeaderboardForGeneralTrackAsync(Guid generalTrackId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetLeaderboardForGeneralTrack");
            scope.Start();
            try
            {
                return await RestClient.GetLeaderboardForGeneralTrackAsync(generalTrackId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets a tutorial entry by its internal name. </summary>
        /// <param name="tutorialInternalName"> The internal name of the tutorial. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientTutorialEntry>> GetTutorialEntryAsync(string tutorialInternalName, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetTutorialEntry");
            scope.Start();
            try
            {
                return await RestClient.GetTutorialEntryAsync(tutorialInternalName, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Determines whether the onboarding asks for the preferred learning method. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> IsPreferredLearningMethodQuestionShownAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.IsPreferredLearningMethodQuestionShown");
            scope.Start();
            try
            {
                return await RestClient.IsPreferredLearningMethodQuestionShownAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the user of a Facebook access token with a new JWT; an unknown Facebook user gives no user. </summary>
        /// <param name="facebookAccessToken"> The Facebook access token. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FacebookAuthResult>> GetFacebookUserAsync(string facebookAccessToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetFacebookUser");
            scope.Start();
            try
            {
                return await RestClient.GetFacebookUserAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Creates a user for a Facebook access token and returns a JWT. </summary>
        /// <param name="body"> The user to create. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<FacebookAuthResult>> CreateFacebookUserAsync(FacebookUserCreationRequest body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CreateFacebookUser");
            scope.Start();
            try
            {
                return await RestClient.CreateFacebookUserAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates the user of a Facebook access token and returns a JWT. </summary>
        /// <param name="body"> The update. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<FacebookAuthResult>> UpdateFacebookUserAsync(FacebookUserUpdateRequest body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UpdateFacebookUser");
            scope.Start();
            try
            {
                return await RestClient.UpdateFacebookUserAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Sends a new sign-in code to an e-mail address. </summary>
        /// <param name="email"> The e-mail address. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> SendNewPasswordlessCodeAsync(string email, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SendNewPasswordlessCode");
            scope.Start();
            try
            {
                return await RestClient.SendNewPasswordlessCodeAsync(email, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Signs in with an e-mail address and the code sent to it, creating the user if needed, and returns a JWT. </summary>
        /// <param name="email"> The e-mail address. </param>
        /// <param name="code"> The code sent to the address. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<PasswordlessAuthResult>> LoginPasswordlessAsync(string email, string code, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.LoginPasswordless");
            scope.Start();
            try
            {
                return await RestClient.LoginPasswordlessAsync(email, code, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Refreshes the JWT of a passwordless user; an invalid refresh token answers 401 without a value. </summary>
        /// <param name="jwt"> Taltatra Authorization JWT. </param>
        /// <param name="passwordlessRefreshToken"> Passwordless refresh token. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<PasswordlessAuthResult>> RefreshPasswordlessJwtAsync(string jwt, string passwordlessRefreshToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshPasswordlessJwt");
            scope.Start();
            try
            {
                return await RestClient.RefreshPasswordlessJwtAsync(jwt, passwordlessRefreshToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Deletes the current user. </summary>
        /// <param name="facebookAccessToken"> The Facebook access token of a Facebook user, else null. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> DeleteUserAsync(string facebookAccessToken = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.DeleteUser");
            scope.Start();
            try
            {
                return await RestClient.DeleteUserAsync(facebookAccessToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Determines whether the current user follows a user. </summary>
        /// <param name="leaderId"> The identifier of the followed user. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> DoIFollowAsync(Guid leaderId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.DoIFollow");
            scope.Start();
            try
            {
                return await RestClient.DoIFollowAsync(leaderId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Lets the current user follow users. </summary>
        /// <param name="fellowshipSource"> Where the fellowship was made (e.g. "facebook", "profile-view"). </param>
        /// <param name="body"> The identifiers of the users to follow. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<IReadOnlyList<Fellowship>>> FollowUsersAsync(string fellowshipSource, IEnumerable<Guid> body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.FollowUsers");
            scope.Start();
            try
            {
                return await RestClient.FollowUsersAsync(fellowshipSource, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Lets the current user stop following users. </summary>
        /// <param name="body"> The identifiers of the users to unfollow. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response> UnfollowUsersAsync(IEnumerable<Guid> body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.UnfollowUsers");
            scope.Start();
            try
            {
                return await RestClient.UnfollowUsersAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the users following the current user. </summary>
        /// <param name="limit"> The maximum number of users, or null for all. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<User>>> GetMyFollowersAsync(int? limit = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyFollowers");
            scope.Start();
            try
            {
                return await RestClient.GetMyFollowersAsync(limit, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the users the current user follows. </summary>
        /// <param name="limit"> The maximum number of users, or null for all. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<IReadOnlyList<User>>> GetMyLeadersAsync(int? limit = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetMyLeaders");
            scope.Start();
            try
            {
                return await RestClient.GetMyLeadersAsync(limit, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the numbers of followers and followed users of a user. </summary>
        /// <param name="userIdentifier"> The user identifier, or "me". </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<FollowersAndLeadersInfo>> GetFollowersAndLeadersInfoAsync(string userIdentifier, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetFollowersAndLeadersInfo");
            scope.Start();
            try
            {
                return await RestClient.GetFollowersAndLeadersInfoAsync(userIdentifier, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the special offer active now, or no value. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<ClientPublicSpecialOffer>> GetActiveSpecialOfferAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetActiveSpecialOffer");
            scope.Start();
            try
            {
                return await RestClient.GetActiveSpecialOfferAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the URL of the Forte collaboration page for the current user. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<StringHolder>> GetForteCollaborationUrlAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetForteCollaborationUrl");
            scope.Start();
            try
            {
                return await RestClient.GetForteCollaborationUrlAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the friend referral URL of the current user. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<StringHolder>> GetFriendReferralUrlAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetFriendReferralUrl");
            scope.Start();
            try
            {
                return await RestClient.GetFriendReferralUrlAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Adds an instrument group tag to a push notification registration. </summary>
        /// <param name="registrationId"> The notification hub registration identifier. </param>
        /// <param name="instrumentGroupInternalName"> The instrument group internal name. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> AddInstrumentGroupToNotificationHubAsync(string registrationId, string instrumentGroupInternalName, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.AddInstrumentGroupToNotificationHub");
            scope.Start();
            try
            {
                return await RestClient.AddInstrumentGroupToNotificationHubAsync(registrationId, instrumentGroupInternalName, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Determines whether the teacher chat is available to the current user. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<BoolHolder>> IsTeacherAiChatEnabledAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.IsTeacherAiChatEnabled");
            scope.Start();
            try
            {
                return await RestClient.IsTeacherAiChatEnabledAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Adds a message of the current user to the teacher chat. </summary>
        /// <param name="body"> The message. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<TeacherChatMessageResponse>> SendTeacherChatMessageAsync(TeacherChatMessageRequest body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.SendTeacherChatMessage");
            scope.Start();
            try
            {
                return await RestClient.SendTeacherChatMessageAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Starts an assistant run that answers the teacher chat. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<TeacherChatAssistantResponse>> RunAssistantAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RunAssistant");
            scope.Start();
            try
            {
                return await RestClient.RunAssistantAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets the status of an assistant run. </summary>
        /// <param name="runId"> The run identifier. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<TeacherChatAssistantResponse>> CheckAssistantStatusAsync(string runId, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.CheckAssistantStatus");
            scope.Start();
            try
            {
                return await RestClient.CheckAssistantStatusAsync(runId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Gets a page of teacher chat messages, oldest first. </summary>
        /// <param name="after"> The identifier of the message the page follows, or null for the first page. </param>
        /// <param name="limit"> The maximum number of messages. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<TeacherChatPaginatedMessages>> GetTeacherChatMessagesAsync(string after, int limit, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetTeacherChatMessages");
            scope.Start();
            try
            {
                return await RestClient.GetTeacherChatMessagesAsync(after, limit, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Reports that the teacher chat was closed and whether it helped. </summary>
        /// <param name="lastMessageId"> The identifier of the last message. </param>
        /// <param name="chatWasConsideredHelpful"> Whether the chat helped. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response> ReportTeacherChatClosedAsync(string lastMessageId, bool chatWasConsideredHelpful, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.ReportTeacherChatClosed");
            scope.Start();
            try
            {
                return await RestClient.ReportTeacherChatClosedAsync(lastMessageId, chatWasConsideredHelpful, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Registers the device for push notifications, with a split test tag and the UTC offset of the device. </summary>
        /// <param name="appCenterId"> The device identifier. </param>
        /// <param name="pushToken"> The platform push token. </param>
        /// <param name="notificationHubRegistrationId"> The existing registration identifier, or null. </param>
        /// <param name="splitTestTag"> The split test tag to register. </param>
        /// <param name="utcOffsetInHours"> The UTC offset of the device in hours. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public virtual async Task<Response<PushRegistrationInfo>> RegisterForAzureNotificationHubAsync(Guid appCenterId, string pushToken, string notificationHubRegistrationId, string splitTestTag, int? utcOffsetInHours = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RegisterForAzureNotificationHub");
            scope.Start();
            try
            {
                return await RestClient.RegisterForAzureNotificationHubAsync(appCenterId, pushToken, notificationHubRegistrationId, splitTestTag, utcOffsetInHours, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
