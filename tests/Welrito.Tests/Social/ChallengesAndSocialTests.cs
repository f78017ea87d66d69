using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welrito.Mobile;
using Welrito.Mobile.Auth;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Tests.RestClient;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.Social
{
    /// <summary>
    /// J25-J31 through the program's own start (in this process, as the host runs it), signed in as a
    /// guest with the violin; the tab page is opened as the preload page opens it, other pages by the
    /// names the app's callers navigate to. Other users are made on the server stand-in by the test.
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
            IAuthManager auth = null;
            MainThreadDispatcher.Invoke(() => auth = App.ResolvePrismService<IAuthManager>());
            await auth.ExecuteServiceAsync(client => client.CreateChallengeEntryResultAsync(new ChallengeEntryResultCreationRequest(WeeklyEntry, 90, false, score + 1, 60, true)));
            InProcessApp.Screen.Tap("Profile");
            InProcessApp.Screen.Tap("Challenges");
            InProcessApp.WaitFor("Rank\n1\n");

            InProcessApp.Screen.Tap("Twinkle, Twinkle, Little Star");
            InProcessApp.WaitFor("== MainPage");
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
    }
}
