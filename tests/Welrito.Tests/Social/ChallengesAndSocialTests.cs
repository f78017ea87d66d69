using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Prism.Navigation;
using SkiaSharp;
using Welrito.Mobile;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.TabbedPage.Profile;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xamarin.Facebook.Login;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.Social
{
    /// <summary>
    /// The challenges, leaderboards and social pages through the program's own start (in this process, as the host runs it), signed in as a
    /// guest with the violin; the tab page is opened as the preload page opens it, other pages by the
    /// names the app's callers navigate to (the edit profile page through the host). Other users are made on the
    /// server stand-in by the test.
    /// </summary>
    [Collection("In-process app")]
    public class ChallengesAndSocialTests : IClassFixture<BackendFixture>
    {
        private static readonly Guid WeeklyEntry = new Guid("81000000-0000-0000-0000-000000000001");
        private readonly BackendFixture _backend;

        public ChallengesAndSocialTests(BackendFixture backend) => _backend = backend;

        /// <summary>Another user with a unique nickname (and a challenge result, if a score is given).</summary>
        private async Task<(TaltatraClient Client, User User)> OtherUserAsync(string nickname, double? score = null, Guid? entry = null)
        {
            var (client, auth) = await _backend.SignInAnonymouslyAsync("Violin");
            var user = (await client.UpdateUserNicknameAsync(auth.ConfigurationAndUser.User.Id, new StringHolder(nickname))).Value;
            if (score != null)
            {
                await client.CreateChallengeEntryResultAsync(new ChallengeEntryResultCreationRequest(entry ?? WeeklyEntry, 90, false, score.Value, 60, true));
            }

            return (client, user);
        }

        /// <summary>The tab page as the onboarding navigator opens it, with the challenges and profile tabs.</summary>
        private const string Tabs = "/NavigationPage/RootTabPage?createTab=ChallengesTabView&createTab=ProfileTabView";

        /// <summary>The signed-in user's result, posted by the app's own client as the play page posts it.</summary>
        private static Task PostOwnResultAsync(Guid entry, double score) =>
            AsAppUserAsync(client => client.CreateChallengeEntryResultAsync(new ChallengeEntryResultCreationRequest(entry, 90, false, score, 60, true)));

        /// <summary>A call through the app's own client, as the signed-in user.</summary>
        private static Task AsAppUserAsync(Func<TaltatraClient, Task> call)
        {
            _ = InProcessApp.Screen;
            IAuthManager auth = null;
            MainThreadDispatcher.Invoke(() => auth = App.ResolvePrismService<IAuthManager>());
            return auth.ExecuteServiceAsync(call);
        }

        /// <summary>The view model of the page on top.</summary>
        private static T TopViewModel<T>() => (T)OnTop<Page>().BindingContext;

        /// <summary>Types the nickname on the edit profile page and taps its check button.</summary>
        private static void Save(string nickname)
        {
            InProcessApp.Screen.Type(1, nickname);
            InProcessApp.Screen.Tap("fa-check");
        }

        /// <summary>A score above every score stored so far on this server (it keeps results while it runs).</summary>
        private static double TopScore() => DateTime.UtcNow.Ticks / 1e6;

        /// <summary>The first element of the type on the page on top.</summary>
        private static T OnTop<T>() where T : Element
        {
            T found = null;
            MainThreadDispatcher.Invoke(() =>
            {
                var page = ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Last();
                var open = new Stack<Element>(new[] { page });
                while (found == null && open.Count > 0)
                {
                    var element = open.Pop();
                    found = element as T;
                    foreach (var child in ((IElementController)element).LogicalChildren)
                    {
                        open.Push(child);
                    }
                }
            });
            return found;
        }

        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public async Task ChallengesTabShowsTheChallengeAndOwnResultChangesTheRank()
        {
            var score = TopScore();
            await OtherUserAsync(Unique("Rival"), score);
            var screen = InProcessApp.Open(Tabs, "Twinkle, Twinkle, Little Star");
            Assert.Contains("Weekly Challenge", screen);
            Assert.Contains("Ode to Joy", screen);
            Assert.DoesNotContain("Rank\n1\n", screen);

            // The app's own client posts the signed-in user's result, as the play page does; the tab
            // shows the new rank when it appears again.
            await PostOwnResultAsync(WeeklyEntry, score + 1);
            InProcessApp.Screen.Tap("Profile");
            InProcessApp.Screen.Tap("Challenges");
            InProcessApp.WaitFor("Rank\n1\n");
            InProcessApp.WaitFor($"Twinkle, Twinkle, Little Star\nTraditional\nBeginner\n{score + 1:F1}\n");

            InProcessApp.Screen.Tap("Twinkle, Twinkle, Little Star");
            InProcessApp.WaitFor("== MainPage");

            // Playing is the play page's job: leave it, closing what it shows meanwhile.
            for (var screenShown = InProcessApp.Screen.Settle(5000); screenShown.StartsWith("== MainPage"); screenShown = InProcessApp.Screen.Settle())
            {
                InProcessApp.Screen.Back();
            }
        }

        [Fact]
        public async Task LeaderboardRanksUsersRefreshesOnPullAndOpensAProfile()
        {
            var score = TopScore();
            var (_, second) = await OtherUserAsync(Unique("Second"), score);
            var (_, first) = await OtherUserAsync(Unique("First"), score + 1);
            InProcessApp.Open(Tabs, "Twinkle, Twinkle, Little Star");
            InProcessApp.Screen.Tap("Rank");
            var screen = InProcessApp.WaitFor(second.Nickname);
            Assert.StartsWith("== LeaderboardPage", screen);
            Assert.Contains($"1\n{first.Nickname}\n", screen);
            Assert.Contains($"2\n{second.Nickname}\n", screen);

            var (_, late) = await OtherUserAsync(Unique("Late"), score + 2);
            MainThreadDispatcher.Invoke(() => OnTop<RefreshView>().IsRefreshing = true);
            InProcessApp.WaitFor(late.Nickname);

            InProcessApp.Screen.Tap(first.Nickname);
            Assert.Contains(first.Nickname, InProcessApp.WaitFor("== ProfilePage"));
        }

        [Fact]
        public async Task HistoryListsPastChallengesWithTheUsersRankAndOpensOne()
        {
            var pastEntry = new Guid("81000000-0000-0000-0000-000000000011");
            var score = TopScore();
            await OtherUserAsync(Unique("Past"), score, pastEntry);
            await PostOwnResultAsync(pastEntry, score - 1);

            InProcessApp.Open(Tabs, "Twinkle, Twinkle, Little Star");
            InProcessApp.Screen.Tap("View past Challenges");
            var screen = InProcessApp.WaitFor("Autumn Challenge");
            Assert.DoesNotContain("Weekly Challenge", screen);
            Assert.Contains("weeks ago\n2\n", screen);

            InProcessApp.Screen.Tap("Autumn Challenge");
            InProcessApp.WaitFor("== ChallengesPage");
            InProcessApp.WaitFor("Open Strings");
        }

        [Fact]
        public async Task ProfileShowsStatsAndFollowersAndAnotherUsersProfileFollowsAndUnfollows()
        {
            await PostOwnResultAsync(WeeklyEntry, 1);
            var me = App.User;
            var (fan, _) = await OtherUserAsync(Unique("Fan"));
            await fan.FollowUsersAsync("search", new[] { me.Id });
            var info = (await fan.GetFollowersAndLeadersInfoAsync(me.IdentityIdentifier)).Value;
            var played = TimeSpan.FromSeconds((await fan.GetUserStatsAsync(me.Id)).Value.PlayedSeconds);

            var screen = InProcessApp.Open(Tabs + "&selectedTab=ProfileTabView",
                $"\n{info.NumberOfFollowers}\n{info.NumberOfLeaders}\n[Already a Member? Log In.]\n[Sign Up]\n{(int)played.TotalHours}\n{played.Minutes}\n15 min\n");
            Assert.Contains(me.Nickname, screen);
            // The week's span is set once the playtime of the last days has come.
            const string week = @"\n\d\d \w{3} - \d\d \w{3}\n";
            Assert.Matches(week, InProcessApp.Screen.WaitFor(screen => Regex.IsMatch(screen, week)));

            var (_, other) = await OtherUserAsync(Unique("Other"));
            InProcessApp.Open("ProfilePage", "[Follow]", new NavigationParameters
            {
                { "UserModelNavigationParamName", new UserModel(other.Picture, other.Nickname, other.Id, other.IdentityIdentifier) },
            });
            InProcessApp.Screen.Tap("Follow");
            InProcessApp.WaitFor("[Following]");
            Assert.Equal(1, (await fan.GetFollowersAndLeadersInfoAsync(other.IdentityIdentifier)).Value.NumberOfFollowers);
            InProcessApp.Screen.Tap("Following");
            InProcessApp.WaitFor("[Follow]");
            Assert.Equal(0, (await fan.GetFollowersAndLeadersInfoAsync(other.IdentityIdentifier)).Value.NumberOfFollowers);
        }

        [Fact]
        public async Task FriendsListsFollowersFollowingAndFacebookSuggestionsAndFollowsFromThere()
        {
            _ = InProcessApp.Screen;
            var me = App.User;
            async Task<(TaltatraClient Client, User User)> FacebookUserAsync(string nickname)
            {
                var (client, user) = await OtherUserAsync(Unique(nickname));
                await client.UpdateFacebookIdForAuth0UserAsync(user.Id, $"fb|{user.Id:N}|{user.Nickname}");
                return (client, user);
            }

            // A fan who follows the user and is followed back, a user the user follows, and two
            // Facebook friends, one of them already followed.
            var (fan, fanUser) = await OtherUserAsync(Unique("Fan"));
            await fan.FollowUsersAsync("search", new[] { me.Id });
            var (_, leader) = await OtherUserAsync(Unique("Leader"));
            var (_, followedFriend) = await FacebookUserAsync("Known");
            await AsAppUserAsync(client => client.FollowUsersAsync("search", new[] { fanUser.Id, leader.Id, followedFriend.Id }));
            var (friendClient, friend) = await FacebookUserAsync("Friend");

            // Opened as the track detail page opens it, with no tab index, the lists load as well.
            Assert.Contains($"{leader.Nickname}\n[Following]", InProcessApp.Open("FriendsPage", leader.Nickname, new NavigationParameters { { "IsExploreActive", true } }));
            var screen = InProcessApp.Open("FriendsPage", fanUser.Nickname, new NavigationParameters { { "SelectedIndex", 0 } });
            Assert.Contains($"{fanUser.Nickname}\n[Following]", screen);
            Assert.Contains($"{leader.Nickname}\n[Following]", screen);

            // Connecting with Facebook (the stand-in's sign-in, as a Facebook user of this test's own)
            // brings the suggestions: the friends not yet followed.
            LoginManager.TestUserId = DateTime.UtcNow.Ticks.ToString();
            InProcessApp.Screen.Tap("Invite");
            InProcessApp.WaitFor($"{friend.Nickname}\n[Follow]");
            var suggestions = TopViewModel<FriendsPageViewModel>().FriendSuggestions;
            Assert.DoesNotContain(suggestions, s => s.FriendModel.Id == followedFriend.Id);
            MainThreadDispatcher.Invoke(() => suggestions.Single(s => s.FriendModel.Id == friend.Id).FollowUnfollowCommand.Execute(null));
            for (var tries = 0; (await friendClient.GetMyFollowersAsync()).Value.All(u => u.Id != me.Id); tries++)
            {
                Assert.True(tries < 100, "not followed");
                await Task.Delay(100);
            }
        }

        [Fact]
        public async Task SearchFindsUsersByPartOfTheirNicknameAndOpensAProfile()
        {
            var (_, found) = await OtherUserAsync(Unique("Cellist"));
            InProcessApp.Open("SearchUserPage", "Find other Musicians");
            InProcessApp.Screen.Type(1, found.Nickname.Substring(2, 10).ToUpperInvariant());
            InProcessApp.Screen.Tap("Search");
            InProcessApp.WaitFor(found.Nickname);
            InProcessApp.Screen.Tap(found.Nickname);
            Assert.Contains(found.Nickname, InProcessApp.WaitFor("== ProfilePage"));

            InProcessApp.Open("SearchUserPage", "Find other Musicians");
            InProcessApp.Screen.Type(1, Guid.NewGuid().ToString("N"));
            InProcessApp.Screen.Tap("Search");
            InProcessApp.WaitFor("Nothing found");
        }

        // Through the host: the picture takes a tap, the picker hands the app $WELRITO_PICK_PHOTO.
        [Fact]
        public async Task EditProfileChecksTheNicknameSavesItAndUploadsThePickedPicture()
        {
            var (other, taken) = await OtherUserAsync(Unique("Taken"));
            var photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new SKBitmap(40, 30))
            using (var file = File.Create(photo))
            {
                bitmap.Erase(SKColors.Teal);
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            }

            Environment.SetEnvironmentVariable("WELRITO_PICK_PHOTO", photo);
            using var app = StartTests.OnProfileTab(Path.Combine(Path.GetTempPath(), "welrito-profile-" + Guid.NewGuid().ToString("N")), _backend);
            app.Send("tap image");
            app.WaitFor("== EditProfilePage");
            foreach (var (typed, error) in new[] { ("abcd", "at least 5 characters"), (taken.Nickname, $"the nickname {taken.Nickname} is already used") })
            {
                app.Send("type 1 " + typed);
                app.Send("tap fa-check");
                app.WaitFor(error);
            }

            app.Send("tap image");
            app.WaitFor(_ => app.Printed("-> MediaPicker.PickPhotoAsync"));
            var nickname = Unique("Renamed");
            app.Send("type 1 " + nickname);
            app.Send("tap fa-check");
            app.WaitFor($"{nickname}\n[image]");
            app.Send("tap image");
            var shown = Regex.Match(app.WaitFor("(image https://"), @"\(image (\S+)\)").Groups[1].Value;

            var saved = (await other.SearchUsersAsync(nickname)).Value.Single();
            Assert.Equal(nickname, saved.Nickname);
            Assert.Equal(saved.Picture, shown);
            using var http = new HttpClient();
            using var picture = SKBitmap.Decode(await http.GetByteArrayAsync(shown));
            Assert.Equal(SKColors.Teal, picture.GetPixel(20, 15));
        }

        // The picker opened again and left without a choice keeps the picture picked before, and saving uploads it.
        [Fact]
        public async Task EditProfileUploadsThePickedPictureWhenTheNextPickIsLeft()
        {
            var photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new SKBitmap(40, 30))
            using (var file = File.Create(photo))
            {
                bitmap.Erase(SKColors.Coral);
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            }

            InProcessApp.Open("EditProfilePage", "== EditProfilePage");
            var picks = Xamarin.Essentials.Recorded.All.Count(c => c == "MediaPicker.PickPhotoAsync");
            Environment.SetEnvironmentVariable("WELRITO_PICK_PHOTO", photo);
            InProcessApp.Screen.Tap("image");
            InProcessApp.Screen.WaitFor(_ => Xamarin.Essentials.Recorded.All.Count(c => c == "MediaPicker.PickPhotoAsync") == picks + 1);
            Environment.SetEnvironmentVariable("WELRITO_PICK_PHOTO", null);
            InProcessApp.Screen.Tap("image");
            InProcessApp.Screen.WaitFor(_ => Xamarin.Essentials.Recorded.All.Count(c => c == "MediaPicker.PickPhotoAsync") == picks + 2);
            InProcessApp.Screen.Settle();
            Save(Unique("Painter"));
            InProcessApp.WaitFor("== EditProfilePage", shownOrGone: false);

            using var http = new HttpClient();
            using var picture = SKBitmap.Decode(await http.GetByteArrayAsync(App.User.Picture));
            Assert.Equal(SKColors.Coral, picture.GetPixel(20, 15));
        }

        [Fact]
        public async Task NicknamesUpTo50CharactersAreSavedAndLongerOnesRefused()
        {
            var fifty = Unique("Long").PadRight(50, 'g');
            InProcessApp.Open("EditProfilePage", "== EditProfilePage");
            Save(fifty + "g");
            InProcessApp.WaitFor("too long (max 50)");
            Save(fifty);
            InProcessApp.WaitFor("== EditProfilePage", shownOrGone: false);
            Assert.Equal(fifty, App.User.Nickname);
            var (other, _) = await OtherUserAsync(Unique("Reader"));
            Assert.Equal(App.User.Id, (await other.SearchUsersAsync(fifty)).Value.Single().Id);
        }
    }
}
