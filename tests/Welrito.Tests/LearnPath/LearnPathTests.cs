/*
 * Drives the shared in-process app through the learn path as a guest: the path and course
 * switching, lessons, explanations and their video page, the paywall, an exam's leaderboard, and
 * feedback after a finished lesson. Most steps tap visible text and wait for a page marker such as
 * "== LessonDetailPage" through TapUntil. OpenPath closes the subscription offer that can cover
 * the tab page. Setup that no tap can do goes straight to services the app resolves, on the main
 * thread, and BackendFixture signs in a second guest as a friend. One test checks
 * VideoMetadataService alone, over in-memory playlists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.StoreReview;
using Prism.Navigation;
using Welrito.Mobile;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.TaltatraVideoPlayer;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Tests.RestClient;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.LearnPath
{
    /// <summary>
    /// The learn path, explanations and a completed lesson's feedback through the program's own start (in this process, as the host runs it), as a
    /// guest on the violin path the server stand-in serves.
    /// </summary>
    [Collection("In-process app")]
    public class LearnPathTests : IClassFixture<BackendFixture>
    {
        /// <summary>
        /// Shared by the class's tests; used to sign other users in on the server.
        /// </summary>
        private readonly BackendFixture _backend;

        public LearnPathTests(BackendFixture backend) => _backend = backend;

        [Fact]
        public void PathShowsTheServersLessonsALessonItsEntriesAndCourseSelectionSwitchesThePath()
        {
            var path = OpenPath();
            Assert.Contains("First Melodies", path);
            Assert.Contains("Exam: First Melodies", path);

            TapUntil("Change Course", "== CourseSelectionPage");
            InProcessApp.Screen.Tap("High Positions");
            // WaitFor returns the screen text once "Third Position" shows, so the absence check
            // runs on that same screen.
            Assert.DoesNotContain("Holding the Violin", InProcessApp.WaitFor("Third Position", 30_000)); // course 2's own lessons
            TapUntil("High Positions", "== CourseSelectionPage"); // the course title opens it too
            // Switching back restores the first course, whose "Holding the Violin" OpenPath waits
            // for in every test.
            TapUntil("Basic Notes Course", "Holding the Violin");

            var lesson = TapUntil("Holding the Violin", "== LessonDetailPage");
            Assert.Contains("The bow hold", lesson);
            Assert.Contains("Open strings", lesson);
        }

        [Fact]
        public void FinishingALessonsLastEntryStoresItShowsLessonCompleteThenFeedbackGoesToSlackOrToTheStoreReview()
        {
            OpenPath();
            // The lesson's exercise done as the play page posts it (the play tests cover playing).
            var request = new ExerciseResultCreationRequest(new Guid("61000000-0000-0000-0000-000000000002"), 70, false, 95, 30, true);
            // The current page's binding context takes the failure messages; MainPage must be a
            // NavigationPage here or the cast throws.
            var path = MainThreadDispatcher.InvokeAsync(() => (IHasUiHandlers)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext).Result;
            // The request is awaited by blocking, and the test stops here unless the server
            // accepted the result.
            Assert.True(App.ResolvePrismService<IWebRequestManager>().FetchUncachedWithoutCancellation(c => c.CreateExerciseResultAsync(request))
                .WithDefaultFailureHandlers(path, "ApplicationAnUnexpectedErrorOccuredMessage", "exercise result").FetchAsync().GetAwaiter().GetResult().IsSuccess());

            TapUntil("Holding the Violin", "== LessonDetailPage");
            TapUntil("The bow hold", "== ExplanationDetailPage");
            // The first Next is tapped once; the second is repeated until "Lesson Complete" shows.
            InProcessApp.Screen.Tap("Next");
            TapUntil("Next", "Lesson Complete");
            InProcessApp.WaitFor("== FeedbackPopupPage");
            // A low score of 2 leads to the page asking for text; the 8 below leads to the review
            // instead.
            InProcessApp.Screen.Tap("2");
            TapUntil("Send", "== FeedbackMorePopupPage");
            InProcessApp.Screen.Type(1, "The bow hold was hard to follow");
            TapUntil("Send Feedback", "[Continue]");

            // A GET on the configured webhook address must return the sent text for this check to
            // pass.
            var slack = new HttpClient().GetStringAsync(App.ResolvePrismService<IAppSettingsProvider>().GetAppSettings().SlackWebhookUrl).GetAwaiter().GetResult();
            Assert.Contains("The bow hold was hard to follow", slack);

            // Asked again, a happy score leads to the store review.
            InProcessApp.Open("FeedbackPopupPage", "== FeedbackPopupPage");
            InProcessApp.Screen.Tap("8");
            TapUntil("Send", "== FeedbackReviewPopupPage");
            // Counted before the tap, so only a request made by this tap raises the count.
            var reviews = CrossStoreReview.Requests.Count;
            TapUntil("Give Review", "== AllLessonEntriesCompletedPage");
            // Waits up to 5 s in case the request is recorded after the page has changed; the
            // assertion below then fails if none came.
            InProcessApp.Screen.WaitFor(_ => CrossStoreReview.Requests.Count > reviews, 5000);
            Assert.True(CrossStoreReview.Requests.Count > reviews);
            TapUntil("Continue", "== RootTabPage");
        }

        [Fact]
        public void AnUnpaidUserGetsThePaywallForAPremiumExamAndForContactingTheTeacher()
        {
            OpenPath();
            // The locked exam's button opens the paywall; Back returns to the tab page before the
            // second route is tried.
            TapUntil("Unlock with Taltatra Premium", "== SimpleSubscriptionPage");
            InProcessApp.Screen.Back();
            InProcessApp.WaitFor("== RootTabPage");
            TapUntil("Holding the Violin", "== LessonDetailPage");
            TapUntil("Contact Teacher", "== SimpleSubscriptionPage");
        }

        [Fact]
        public async Task AnExerciseNotYetReachedStaysClosedAndAnExplanationWithAVideoPlaysOnTheVideoPageAndFinishedIsStored()
        {
            OpenPath();
            TapUntil("First Melodies", "== LessonDetailPage");
            // Gives the lesson page 2 s to finish animating, so the tap below is really taken and
            // must change nothing.
            Thread.Sleep(2000);
            InProcessApp.Screen.Tap("Twinkle, Twinkle");
            // The lesson page must still be on top afterwards: the exercise not yet reached did
            // not open.
            Assert.StartsWith("== LessonDetailPage", InProcessApp.Screen.Settle(3000));
            TapUntil("The first finger pattern", "== VideoPage");

            // The video (6.5 s) plays to its end; continuing leaves the page.
            TapUntil("Start Exercise", "== LessonDetailPage");
            var explanation = new Guid("61000000-0000-0000-0000-000000000003");
            var finished = false;
            // Asks the server, through the app's auth manager, whether the explanation is marked
            // finished; Single throws unless exactly one info comes back.
            await MainThreadDispatcher.InvokeAsync(() => App.ResolvePrismService<IAuthManager>()).Result
                .ExecuteServiceAsync(async c => finished = (await c.GetExplanationIdsWithFinishedInfosAsync(new[] { explanation })).Value.Single().ExplanationFinished);
            Assert.True(finished);
        }

        [Fact]
        public async Task AVideoWhosePlaylistNamesItsStreamByAFullAddressGetsThatStreamsLength()
        {
            // A master playlist as a video host serves it: its one stream lies on another host.
            var files = new PlaylistFiles
            {
                ["https://videos.example/lesson/master.m3u8"] = "#EXTM3U\n#EXT-X-STREAM-INF:BANDWIDTH=800000\nhttps://cdn.example/lesson/720p.m3u8\n",
                ["https://cdn.example/lesson/720p.m3u8"] = "#EXTM3U\n#EXTINF:4.0,\na.ts\n#EXTINF:2.5,\nb.ts\n#EXT-X-ENDLIST\n",
            };
            // NoNativeDuration gives no length, so the duration comes from the playlists: the
            // master's one stream, fetched from its full address, has segments of 4.0 s and 2.5 s,
            // which sum to 6.5 s.
            var duration = await new VideoMetadataService(new NoNativeDuration(), files).GetVideoDurationAsync(new Uri("https://videos.example/lesson/master.m3u8"));
            Assert.Equal(TimeSpan.FromSeconds(6.5), duration);
        }

        [Fact]
        public async Task AnExamOpensItsSongListASongItsTrackPageWithFriendsOnTheLeaderboardWhosePlayOpensThePlayPage()
        {
            // A friend and the user have played the exam's first song (as the play page posts it).
            var exercise = new Guid("61000000-0000-0000-0000-000000000007");
            // A second guest on the violin path plays the friend; its nickname is random so the
            // leaderboard check cannot match a user left over from another run.
            var (friend, auth) = await _backend.SignInAnonymouslyAsync("Violin");
            var nickname = "Friend" + Guid.NewGuid().ToString("N").Substring(0, 8);
            await friend.UpdateUserNicknameAsync(auth.ConfigurationAndUser.User.Id, new StringHolder(nickname));
            await friend.CreateExerciseResultAsync(new ExerciseResultCreationRequest(exercise, 90, false, 80, 60, true));
            OpenPath();
            await MainThreadDispatcher.InvokeAsync(() => App.ResolvePrismService<IAuthManager>()).Result.ExecuteServiceAsync(async c =>
            {
                // The app's user follows the friend and posts its own result for the same
                // exercise, so both appear on the leaderboard.
                await c.FollowUsersAsync("search", new[] { auth.ConfigurationAndUser.User.Id });
                await c.CreateExerciseResultAsync(new ExerciseResultCreationRequest(exercise, 90, false, 70, 60, true));
            });

            var exam = TapUntil("Exam: First Strokes", "== ExamDetailPage");
            Assert.Contains("Open Strings", exam);
            TapUntil("Open Strings", "== TrackDetailPage");
            // The friend's nickname showing proves the leaderboard rows have loaded.
            var track = InProcessApp.WaitFor(nickname);
            Assert.Contains("Leaderboard", track);
            TapUntil("Start", "== MainPage");
            // Playing is the play page's job: leave it, closing what it shows meanwhile.
            for (var shown = InProcessApp.Screen.Settle(5000); shown.StartsWith("== MainPage"); shown = InProcessApp.Screen.Settle())
            {
                InProcessApp.Screen.Back();
            }
        }

        // Taps until the screen shows what the tap leads to: the pages take no tap while they animate.
        private static string TapUntil(string text, string shown)
        {
            // At most 10 taps, each followed by up to 3 s of waiting; if none works, the final
            // WaitFor fails the test and reports the screen text.
            for (var tries = 0; tries < 10; tries++)
            {
                InProcessApp.Screen.Tap(text);
                if (InProcessApp.Screen.WaitFor(s => s.Contains(shown), 3000).Contains(shown))
                {
                    break;
                }
            }

            return InProcessApp.WaitFor(shown);
        }

        // The tab page as the onboarding navigator opens it, with its learn path tab; an unpaid user
        // gets the special offer over it after 3 s, closed before the test goes on.
        private static string OpenPath()
        {
            // The createTab parameter selects the learn path tab; Open waits for the path's first
            // lesson.
            InProcessApp.Open("/NavigationPage/RootTabPage", "Holding the Violin", new NavigationParameters { { "createTab", "LearnPathTabView" } });
            // Waits up to 30 s for the offer; if it does not show in that time, nothing is closed.
            if (InProcessApp.Screen.WaitFor(s => s.Contains("== OfferSubscriptionPopupPage"), 30_000).Contains("== OfferSubscriptionPopupPage"))
            {
                InProcessApp.Screen.Back();
            }

            return InProcessApp.WaitFor("== RootTabPage");
        }

        /// <summary>
        /// Returns each URL's text from the dictionary as UTF-8 bytes; a URL not in it throws
        /// KeyNotFoundException. Preloading does nothing.
        /// </summary>
        private sealed class PlaylistFiles : Dictionary<string, string>, IFileDownloadManager
        {
            public Task<byte[]> DownloadFileFromUrlAsync(string url, CancellationToken cancellationToken = default) => Task.FromResult(Encoding.UTF8.GetBytes(this[url]));

            public void PreloadFileFromUrl(string url)
            {
            }
        }

        /// <summary>
        /// Reports no duration, as if the platform player could not tell one.
        /// </summary>
        private sealed class NoNativeDuration : INativeVideoMetadataService
        {
            public TimeSpan? GetVideoDuration(Uri videoUrl) => null;
        }
    }
}
