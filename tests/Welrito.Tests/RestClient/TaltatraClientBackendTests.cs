/*
 * Runs app calls through TaltatraClient against the server that BackendFixture provides, with one
 * fixture instance shared by the class. Most tests sign in fresh anonymous users; the rest use an
 * unauthenticated client or the passwordless code from the server's log. The tests then follow a
 * flow end to end: sign-in and token renewal, playlist to MusicXML, exercise results, following,
 * teacher chat, challenges and error statuses. Nicknames and emails come from Unique, so tests
 * don't clash with each other or with earlier runs against the same server. Most failures are
 * asserted as RequestFailedException with the HTTP status; an anonymous token refresh is the
 * exception and returns a response instead.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using Azure;
using MusicXml.Lib;
using Welrito.Common;
using Welrito.Mobile.RestClient.Proxy.Models;
using Xunit;

namespace Welrito.Tests.RestClient
{
    /// <summary> The app's calls through TaltatraClient against the running server: the client and the wire contract. </summary>
    public class TaltatraClientBackendTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture _backend;

        public TaltatraClientBackendTests(BackendFixture backend) => _backend = backend;

        /// <summary>
        /// Appends the first 12 hex digits of a new Guid, for example Unique("u") gives "u"
        /// followed by 12 hex characters, which is 48 random bits.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 12);

        [Fact]
        public async Task AnAnonymousSignInGivesATokenForConfigurationAndUserAndRenewsIt()
        {
            var (client, auth) = await _backend.SignInAnonymouslyAsync();
            var me = auth.ConfigurationAndUser.User;

            // Requests language "de" while sign-in sent "en", so the later assert on
            // Iso639KeyLanguageCode shows that this call changes the stored language.
            var loaded = (await client.GetConfigurationAndUserAsync(new UserRequest(me.IdentityIdentifier, false, false, "de", "Europe/Berlin"))).Value;
            // The renewal uses a client without a token; the old JWT and the refresh token travel
            // as arguments.
            var renewed = (await _backend.Client().RefreshAnonymousJwtAsync(auth.Jwt, auth.AnonymousRefreshToken)).Value;

            Assert.True(auth.ConfigurationAndUser.UserCreated);
            Assert.True(me.IsAnonymous);
            Assert.Equal(me.Id, loaded.User.Id);
            Assert.Equal("de", loaded.User.Iso639KeyLanguageCode);
            Assert.NotNull(loaded.Configuration);
            // A new client built from the renewed token must resolve to the same user id.
            Assert.Equal(me.Id, (await _backend.Client(renewed.Jwt).GetConfigurationAndUserAsync(new UserRequest(me.IdentityIdentifier, false, false, "de", "Europe/Berlin"))).Value.User.Id);
        }

        [Fact]
        public async Task APasswordlessCodeLogsTheUserInAndAWrongCodeIsRefused()
        {
            var email = Unique("u") + "@example.com";
            Assert.True((await _backend.Client().SendNewPasswordlessCodeAsync(email)).Value.Value);
            var code = await _backend.PasswordlessCodeAsync(email);
            // Choosing between two fixed values guarantees the wrong code differs from the real
            // one, whatever code the log held.
            var wrong = code == "1000" ? "1001" : "1000";

            // Login and renewal both use clients without a token, since the user has none yet.
            var auth = (await _backend.Client().LoginPasswordlessAsync(email, code)).Value;
            var renewed = (await _backend.Client().RefreshPasswordlessJwtAsync(auth.Jwt, auth.PasswordlessRefreshToken)).Value;

            Assert.Equal(email, auth.ConfigurationAndUser.User.Email);
            Assert.True(auth.ConfigurationAndUser.User.EmailVerified);
            Assert.False(string.IsNullOrEmpty(renewed.Jwt));
            await _backend.Client().SendNewPasswordlessCodeAsync(email);
            // The refused login is expected to throw RequestFailedException with status 401 rather
            // than return an empty result.
            Assert.Equal(401, (await Assert.ThrowsAsync<RequestFailedException>(() => _backend.Client().LoginPasswordlessAsync(email, wrong))).Status);
        }

        [Fact]
        public async Task PlaylistsLeadToASongWhoseMusicXmlParses()
        {
            var (client, _) = await _backend.SignInAnonymouslyAsync();

            // The first playlist of the flattened groups; First throws if the server has none,
            // which fails the test.
            var playlist = (await client.GetAllPlaylistGroupsAsync()).Value.SelectMany(g => g.Playlists).First();
            var song = (await client.GetGeneralTracksByPlaylistNameAsync(playlist.InternalName)).Value.First();
            var byId = (await client.GetGeneralTrackByIdAsync(song.Id)).Value;
            var document = new XmlDocument();
            using (var http = new HttpClient())
            {
                document.LoadXml(await http.GetStringAsync(byId.MusicXmlUrl));
            }
            var score = MusicXmlParser.GetScoreFromXmlDocument(document);

            Assert.Equal(song.LocalizedName, byId.LocalizedName);
            // Single requires the score to have exactly one part, and that part must have at least
            // one measure.
            Assert.NotEmpty(score.Parts.Single().Measures);
        }

        [Fact]
        public async Task AnExerciseResultShowsInAccomplishmentsAndOnTheLeaderboard()
        {
            var (client, auth) = await _backend.SignInAnonymouslyAsync();
            // The learn path nodes come as nested collections; SelectMany flattens them before the
            // first lesson node is taken.
            var lessonId = (await client.GetMyLearnPathNodesAsync("en")).Value.SelectMany(n => n).First(n => n.IsLesson).Id;
            var exerciseId = (await client.GetLessonByIdAsync(lessonId)).Value.Entries.First(e => e.Exercise != null).Exercise.Id;

            // The 80 passed here is the value later read back as the personal highscore and as the
            // leaderboard's overall score. OperationId gets a fresh Guid on every run.
            var created = (await client.CreateExerciseResultAsync(new ExerciseResultCreationRequest(exerciseId, 70, false, 80, 30, true) { OperationId = Guid.NewGuid() })).Value;
            var accomplished = (await client.GetExerciseIdsWithAccomplishmentsAsync(new[] { exerciseId })).Value.Single();
            var allAccomplishments = (await client.FindAllAccomplishmentsAsync()).Value;
            var leaderboard = (await client.GetLeaderboardForExerciseAsync(exerciseId)).Value;

            // The user is new, so this first result has to be a new highscore.
            Assert.True(created.NewHighscore);
            Assert.Equal(exerciseId, created.Result.ExerciseId);
            Assert.Equal(80, accomplished.PersonalHighscore);
            Assert.Equal(created.Result.Accomplishment.InternalName, accomplished.Accomplishment.InternalName);
            // The accomplishment earned must be listed among all accomplishments with a threshold
            // the score of 80 reaches.
            Assert.Contains(allAccomplishments, a => a.InternalName == accomplished.Accomplishment.InternalName && a.ScoreThreshold <= 80);
            Assert.Equal(80, leaderboard.Single(e => e.UserId == auth.ConfigurationAndUser.User.Id).HighestOverallScore);
        }

        [Fact]
        public async Task AUserFoundBySearchCanBeFollowedAndUnfollowed()
        {
            var (client, _) = await _backend.SignInAnonymouslyAsync();
            var (leaderClient, leaderAuth) = await _backend.SignInAnonymouslyAsync();
            var leader = leaderAuth.ConfigurationAndUser.User;
            var nickname = Unique("Fiddler");
            await leaderClient.UpdateUserNicknameAsync(leader.Id, new StringHolder(nickname));

            // The nickname is "Fiddler" plus 12 hex characters, 19 in all, and the search term is
            // its first 14 characters. Single expects exactly one match, which the random part
            // makes unique.
            var found = (await client.SearchUsersAsync(nickname.Substring(0, 14))).Value.Single();
            var fellowship = (await client.FollowUsersAsync("search", new[] { found.Id })).Value.Single();
            var followedInfo = (await client.GetFollowersAndLeadersInfoAsync(leader.IdentityIdentifier)).Value;
            var followed = (await client.DoIFollowAsync(leader.Id)).Value.Value;
            await client.UnfollowUsersAsync(new[] { leader.Id });

            Assert.Equal(leader.Id, found.Id);
            Assert.Equal(nickname, found.Nickname);
            Assert.Equal(leader.Id, fellowship.Leader.Id);
            // The leader is a new user, so the one follow just made is its only follower.
            Assert.Equal(1, followedInfo.NumberOfFollowers);
            Assert.True(followed);
            // This is checked after the unfollow, so the same call that returned true before must
            // now return false.
            Assert.False((await client.DoIFollowAsync(leader.Id)).Value.Value);
        }

        [Fact]
        public async Task ATeacherChatQuestionIsAnsweredByARunAndPaged()
        {
            var (client, _) = await _backend.SignInAnonymouslyAsync();

            var sent = (await client.SendTeacherChatMessageAsync(new TeacherChatMessageRequest("How should I practise Ode to Joy?"))).Value;
            var run = (await client.RunAssistantAsync()).Value;
            var status = run.Status;
            // Statuses compare as integers, so every status at or below InProgress counts as
            // unfinished. The loop stops after 50 polls 100 ms apart; a run that hasn't finished
            // then fails the Completed assert.
            for (var poll = 0; status <= (int)TeacherChatAssistantStatus.InProgress && poll < 50; poll++)
            {
                await Task.Delay(100);
                status = (await client.CheckAssistantStatusAsync(run.Id)).Value.Status;
            }
            // Fetches up to 20 messages relative to the question's id; Assert.Single then requires
            // exactly one, the assistant's reply.
            var answer = (await client.GetTeacherChatMessagesAsync(sent.Id, 20)).Value;
            // With no cursor and a page size of 1, the test expects the page to end at the
            // question, LastId being sent.Id, with HasMore showing that further messages exist.
            var firstPage = (await client.GetTeacherChatMessagesAsync(null, 1)).Value;

            Assert.Equal((int)TeacherChatAssistantStatus.Completed, status);
            var reply = Assert.Single(answer.Messages);
            Assert.Equal("assistant", reply.Role);
            Assert.Equal(run.Id, reply.RunId);
            Assert.Contains("Ode to Joy", string.Join("\n", reply.Contents));
            Assert.True(firstPage.HasMore);
            Assert.Equal(sent.Id, firstPage.LastId);
        }

        [Fact]
        public async Task AMissingChallengeRaisesRequestFailedExceptionWithStatus204()
        {
            // The two users differ only in the instrument group header, so the challenge lookups
            // below differ by instrument alone.
            var (violin, _) = await _backend.SignInAnonymouslyAsync("violin");
            var (piano, _) = await _backend.SignInAnonymouslyAsync("piano");

            var challenge = (await violin.FindMostRecentActiveChallengeByInstrumentGroupAsync()).Value.Challenge;

            Assert.Equal(challenge.Id, (await violin.FindChallengeByIdAsync(challenge.Id)).Value.Challenge.Id);
            // An unknown challenge id gives status 204, and the client turns it into an exception
            // rather than an empty value; the piano user without an active challenge gets the
            // same.
            Assert.Equal(204, (await Assert.ThrowsAsync<RequestFailedException>(() => violin.FindChallengeByIdAsync(Guid.NewGuid()))).Status);
            Assert.Equal(204, (await Assert.ThrowsAsync<RequestFailedException>(() => piano.FindMostRecentActiveChallengeByInstrumentGroupAsync())).Status);
        }

        [Fact]
        public async Task BadTokensUnknownIdsAndRefusedCallsRaiseRequestFailedException()
        {
            var (client, auth) = await _backend.SignInAnonymouslyAsync();
            // Replaces the token's last two characters with "AA", or with "BB" if it already ends
            // in "AA", so the result always differs from the real token.
            var tampered = auth.Jwt.Substring(0, auth.Jwt.Length - 2) + (auth.Jwt.EndsWith("AA") ? "BB" : "AA");
            var taken = Unique("Taken");
            await client.UpdateUserNicknameAsync(auth.ConfigurationAndUser.User.Id, new StringHolder(taken));
            var (other, otherAuth) = await _backend.SignInAnonymouslyAsync();

            async Task<RequestFailedException> Fails(Func<Task> call) => await Assert.ThrowsAsync<RequestFailedException>(call);

            // Three 401 cases: a token that isn't a JWT, a JWT whose last characters were changed,
            // and no token at all.
            Assert.Equal(401, (await Fails(() => _backend.Client("not-a-jwt").GetUserPremiumInfoAsync())).Status);
            Assert.Equal(401, (await Fails(() => _backend.Client(tampered).GetUserPremiumInfoAsync())).Status);
            Assert.Equal(401, (await Fails(() => _backend.Client().GetConfigurationAndUserAsync(new UserRequest("x", false, false, "en", "UTC")))).Status);
            // A wrong refresh token doesn't throw: the response carries status 401 and Value is
            // null, unlike the calls above.
            var refused = await _backend.Client().RefreshAnonymousJwtAsync(auth.Jwt, "not-the-refresh-token");
            Assert.Equal(401, refused.GetRawResponse().Status);
            Assert.Null(refused.Value);
            Assert.Equal(404, (await Fails(() => client.GetGeneralTrackByIdAsync(Guid.NewGuid()))).Status);
            // The second user asks for the nickname the first user already holds, and the server
            // answers 409.
            Assert.Equal(409, (await Fails(() => other.UpdateUserNicknameAsync(otherAuth.ConfigurationAndUser.User.Id, new StringHolder(taken)))).Status);
            // The valid token with app version "0.1.0" gets 426, and the exception's Data holds
            // the download URL under RestHeaders.AppDownloadUrl.
            var outdated = await Fails(() => _backend.Client(auth.Jwt, appVersion: "0.1.0").GetUserPremiumInfoAsync());
            Assert.Equal(426, outdated.Status);
            Assert.StartsWith("https://", (string)outdated.Data[RestHeaders.AppDownloadUrl]);
        }
    }
}
