using System;
using System.Net.Http;
using System.Threading;
using Plugin.StoreReview;
using Prism.Navigation;
using Welrito.Mobile;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.LearnPath
{
    /// <summary>
    /// J10, J11, J19 through the program's own start (in this process, as the host runs it), as a
    /// guest on the violin path the server stand-in serves.
    /// </summary>
    [Collection("In-process app")]
    public class LearnPathTests
    {
        [Fact]
        public void PathShowsTheServersLessonsALessonItsEntriesAndCourseSelectionSwitchesThePath()
        {
            var path = OpenPath();
            Assert.Contains("First Melodies", path);
            Assert.Contains("Exam: First Melodies", path);

            InProcessApp.Screen.Tap("Holding the Violin");
            var lesson = InProcessApp.WaitFor("== LessonDetailPage");
            Assert.Contains("The bow hold", lesson);
            Assert.Contains("Open strings", lesson);
            Thread.Sleep(2000); // the page ignores Back while its entry animation runs
            InProcessApp.Screen.Back();

            InProcessApp.WaitFor("[Change Course]");
            InProcessApp.Screen.Tap("Change Course");
            InProcessApp.WaitFor("== CourseSelectionPage");
            InProcessApp.Screen.Tap("Music Theory & Reading");
            InProcessApp.WaitFor("Holding the Violin", 30_000, false);
            InProcessApp.Screen.Tap("Music Theory & Reading"); // the course title opens the selection too
            InProcessApp.WaitFor("== CourseSelectionPage");
            InProcessApp.Screen.Tap("Basic Notes Course");
            InProcessApp.WaitFor("Holding the Violin");
        }

        [Fact]
        public void FinishingALessonsLastEntryStoresItShowsLessonCompleteThenFeedbackGoesToSlackOrToTheStoreReview()
        {
            OpenPath();
            // The lesson's exercise done as the play page posts it (playing is the play issue's).
            var request = new ExerciseResultCreationRequest(new Guid("61000000-0000-0000-0000-000000000002"), 70, false, 95, 30, true);
            var path = MainThreadDispatcher.InvokeAsync(() => (IHasUiHandlers)((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext).Result;
            Assert.True(App.ResolvePrismService<IWebRequestManager>().FetchUncachedWithoutCancellation(c => c.CreateExerciseResultAsync(request))
                .WithDefaultFailureHandlers(path, "ApplicationAnUnexpectedErrorOccuredMessage", "exercise result").FetchAsync().GetAwaiter().GetResult().IsSuccess());

            InProcessApp.Screen.Tap("Holding the Violin");
            InProcessApp.WaitFor("== LessonDetailPage");
            InProcessApp.Screen.Tap("The bow hold");
            InProcessApp.WaitFor("== ExplanationDetailPage");
            InProcessApp.Screen.Tap("Next");
            InProcessApp.Screen.Tap("Next");
            InProcessApp.WaitFor("Lesson Complete");
            InProcessApp.WaitFor("== FeedbackPopupPage");
            InProcessApp.Screen.Tap("2");
            InProcessApp.Screen.Tap("Send");
            InProcessApp.WaitFor("== FeedbackMorePopupPage");
            InProcessApp.Screen.Type(1, "The bow hold was hard to follow");
            InProcessApp.Screen.Tap("Send Feedback");
            InProcessApp.WaitFor("[Continue]");

            var slack = new HttpClient().GetStringAsync(App.ResolvePrismService<IAppSettingsProvider>().GetAppSettings().SlackWebhookUrl).GetAwaiter().GetResult();
            Assert.Contains("The bow hold was hard to follow", slack);

            // Asked again, a happy score leads to the store review.
            InProcessApp.Open("FeedbackPopupPage", "== FeedbackPopupPage");
            InProcessApp.Screen.Tap("8");
            InProcessApp.Screen.Tap("Send");
            InProcessApp.WaitFor("== FeedbackReviewPopupPage");
            var reviews = CrossStoreReview.Requests.Count;
            InProcessApp.Screen.Tap("Give Review");
            InProcessApp.WaitFor("== AllLessonEntriesCompletedPage");
            InProcessApp.Screen.WaitFor(_ => CrossStoreReview.Requests.Count > reviews, 5000);
            Assert.True(CrossStoreReview.Requests.Count > reviews);
            InProcessApp.Screen.Tap("Continue");
            InProcessApp.WaitFor("== RootTabPage");
        }

        [Fact]
        public void AnUnpaidUserGetsThePaywallForAPremiumExamAndForContactingTheTeacher()
        {
            OpenPath();
            InProcessApp.Screen.Tap("Unlock with Taltatra Premium");
            InProcessApp.WaitFor("== SimpleSubscriptionPage");
            InProcessApp.Screen.Back();
            InProcessApp.WaitFor("== RootTabPage");
            InProcessApp.Screen.Tap("Holding the Violin");
            InProcessApp.WaitFor("== LessonDetailPage");
            InProcessApp.Screen.Tap("Contact Teacher");
            InProcessApp.WaitFor("== SimpleSubscriptionPage");
        }

        [Fact]
        public void AnExerciseNotYetReachedStaysClosedAndAnExplanationWithAVideoOpensTheVideoPage()
        {
            OpenPath();
            InProcessApp.Screen.Tap("First Melodies");
            InProcessApp.WaitFor("== LessonDetailPage");
            Thread.Sleep(2000);
            InProcessApp.Screen.Tap("Twinkle, Twinkle");
            Assert.StartsWith("== LessonDetailPage", InProcessApp.Screen.Settle(3000));
            InProcessApp.Screen.Tap("The first finger pattern");
            InProcessApp.WaitFor("== VideoPage");
        }

        // The tab page as the onboarding navigator opens it, with its learn path tab; an unpaid user
        // gets the special offer over it after 3 s, closed before the test goes on.
        private static string OpenPath()
        {
            InProcessApp.Open("/NavigationPage/RootTabPage", "Holding the Violin", new NavigationParameters { { "createTab", "LearnPathTabView" } });
            if (InProcessApp.Screen.WaitFor(s => s.Contains("== OfferSubscriptionPopupPage"), 10_000).Contains("== OfferSubscriptionPopupPage"))
            {
                InProcessApp.Screen.Back();
            }

            return InProcessApp.WaitFor("== RootTabPage");
        }
    }
}
