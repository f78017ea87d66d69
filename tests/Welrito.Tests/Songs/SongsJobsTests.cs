using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Welrito.Common.NowProvider;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;
using Welrito.Tests.RestClient;
using Xamarin.Forms.Platform.Android;
using Xamarin.RevenueCat.Android.Extensions;
using Xunit;

namespace Welrito.Tests.Songs
{
    /// <summary>
    /// The song sheet, song search and song requests through the program's own start (in this process, as the host runs it, signed in
    /// as a guest) against the server and Slack stand-ins; the songs tab is opened as the app opens
    /// the tab page.
    /// </summary>
    [Collection("In-process app")]
    public class SongsJobsTests : IClassFixture<BackendFixture>
    {
        /// <summary>
        /// Opens the tab page with the songs tab created, waits until the playlist name "Classics"
        /// appears, and returns that screen.
        /// </summary>
        private static string SongsTab() => InProcessApp.Open("/NavigationPage/RootTabPage?createTab=BrowseSongsTabView", "Classics");

        /// <summary>
        /// The assert fails with the label as its message when no such label was found; otherwise
        /// waits for the expected text and returns the screen.
        /// </summary>
        private static string Tap(string text, string expected)
        {
            Assert.True(InProcessApp.Screen.Tap(text), text);
            return InProcessApp.WaitFor(expected);
        }

        [Fact]
        public void APremiumUsersSongSheetPlaysThePreviewAndStartsThePlayPage()
        {
            // Premium through the paywall, the test's own call completing the purchase.
            RevenueCatTestStore.Reset();
            InProcessApp.Open("SimpleSubscriptionPage", "== SimpleSubscriptionPage");
            // Set before the tap so that this purchase completes; the success popup is the proof
            // that the user is premium.
            RevenueCatTestStore.CompleteNextPurchase();
            Tap("Try Now", "== SubscriptionSuccessPopUpPage");

            SongsTab();
            // A premium user's sheet offers "[Start]", while a free user's sheet offers an unlock
            // button instead.
            var screen = Tap("Ode to Joy", "[Start]");
            Assert.Contains("Easy", screen);
            // The sheet's view model is read from the top of the popup stack, since the preview's
            // state does not show in the screen text.
            var sheet = (SongDetailSheetViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext;
            Assert.True(SpinWait.SpinUntil(() => sheet.IsListeningAudio, 20_000), "no preview");
            Thread.Sleep(1000);
            Tap("Start", "== MainPage");
            // The play tests cover the play page: leave it for the tab page again.
            SongsTab();
        }

        [Fact]
        public void ASongSheetOpenedWithoutASongNeitherEndsTheAppNorFailsToClose()
        {
            SongsTab();
            Exception thrown = null;
            void Caught(Exception e) => thrown = e;
            // The handler is attached before the sheet opens, so that an exception during opening
            // or closing is caught; it is removed again before the asserts.
            MainThreadDispatcher.UnhandledException += Caught;
            var errors = InProcessApp.Errors();
            InProcessApp.Open("SongDetailSheet", "== SongDetailSheet");
            Tap("fa-times", "== RootTabPage");
            // Gives work that follows the close a second to fail while the handler is still
            // attached.
            Thread.Sleep(1000);
            MainThreadDispatcher.UnhandledException -= Caught;
            Assert.Null(thrown);
            Assert.DoesNotContain(errors.Logs, log => log.StartsWith("destroying"));
        }

        [Fact]
        public void SearchListsPrefixMatchesFirstClearsAndAnEmptyResultOffersARequest()
        {
            SongsTab();
            Tap("fa-search", "== SearchSongsPage");
            InProcessApp.Screen.Type(1, "j");
            var screen = InProcessApp.WaitFor("Ode to Joy");
            // Typing "j" is expected to list "Jingle Bells" ahead of "Ode to Joy", which contains
            // "j" only inside a later word, and to leave out "Twinkle", which has no "j".
            Assert.True(screen.IndexOf("Jingle Bells", StringComparison.Ordinal) < screen.IndexOf("Ode to Joy", StringComparison.Ordinal), screen);
            Assert.DoesNotContain("Twinkle", screen);
            // The clear button empties the box: the trending list again, and nothing thrown on the main thread (a phone's app would end).
            Exception thrown = null;
            void Caught(Exception e) => thrown = e;
            MainThreadDispatcher.UnhandledException += Caught;
            // "x" is the search box's clear button.
            Assert.True(InProcessApp.Screen.Tap("x"));
            Assert.Contains("Search Songs = \"\"", InProcessApp.WaitFor("Trending"));
            MainThreadDispatcher.UnhandledException -= Caught;
            Assert.Null(thrown);
            // "zzz" matches no song, so the page offers a song request instead of results.
            InProcessApp.Screen.Type(1, "zzz");
            InProcessApp.WaitFor("[Request Song]");
            Tap("Request Song", "== RequestSongPage");
        }

        [Fact]
        public void ASongRequestGoesToSlackAndAnEmptyOneIsNotSent()
        {
            InProcessApp.Open("RequestSongPage", "== RequestSongPage");
            // Submitting with the box empty must leave the request page open.
            InProcessApp.Screen.Tap("Submit");
            Assert.StartsWith("== RequestSongPage", InProcessApp.Screen.Settle());

            // The random suffix makes the text unique, so the webhook check can only match this
            // run's request.
            var wish = "Titanium " + Guid.NewGuid().ToString("N");
            InProcessApp.Screen.Type(1, wish);
            Thread.Sleep(500);
            InProcessApp.Screen.Tap("Submit");
            // The page closes (to the page it was opened from).
            InProcessApp.WaitFor(wish, shownOrGone: false);
            Assert.True(SpinWait.SpinUntil(() => Android.Widget.Toast.Shown.Contains("Song Request Send Successfully"), 10_000));
            using var http = new HttpClient();
            var webhook = Mobile.App.ResolvePrismService<IAppSettingsProvider>().GetAppSettings().SlackWebhookUrl;
            Assert.Contains(wish, http.GetStringAsync(webhook).GetAwaiter().GetResult());
        }

        [Fact]
        public void TheNewSongsBadgeComesBackOnceAFridayHasPassedSinceTheTabWasSeen()
        {
            // Screen is read only for its effect, before any service is resolved from the app.
            _ = InProcessApp.Screen;
            var clock = new Clock { Today = new DateTime(2026, 12, 10) }; // a Thursday
            var badge = new NewSongsNotificationFetcher(Mobile.App.ResolvePrismService<IMobileStorageFactory>(), clock, Mobile.App.ResolvePrismService<IPubSubEventManager>());
            // Traced: hidden Thursday 10th gives no badge; Friday 11th shows it. Hidden again on
            // the 11th, Thursday 17th gives none, and Friday 18th brings it back.
            badge.HideNotifications();
            Assert.False(badge.IsNewSongsExist());
            clock.Today = clock.Today.AddDays(1);
            Assert.True(badge.IsNewSongsExist());
            badge.HideNotifications();
            clock.Today = clock.Today.AddDays(6);
            Assert.False(badge.IsNewSongsExist());
            clock.Today = clock.Today.AddDays(1);
            Assert.True(badge.IsNewSongsExist());
        }

        /// <summary>
        /// Returns the settable Today for both calls; the offset comes from the implicit DateTime
        /// conversion.
        /// </summary>
        private sealed class Clock : INowProvider
        {
            public DateTime Today { get; set; }

            public DateTime Now() => Today;

            public DateTimeOffset NowAsOffset() => Today;
        }
    }
}
