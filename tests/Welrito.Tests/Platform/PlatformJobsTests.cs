using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Welrito.Mobile.Droid.DynamicLinking;
using Welrito.Mobile.DynamicLinking;
using Welrito.Mobile.Notifications;
using Welrito.Tests.RestClient;
using Xunit;
using static Welrito.Tests.Start.StartTests;

namespace Welrito.Tests.Platform
{
    /// <summary>
    /// Special offers, push notifications, deep links and shortcuts through the host process, as Android hands the app its intents (the launch
    /// intent as the host's arguments, later ones as commands), on a guest's install through onboarding.
    /// </summary>
    public class PlatformJobsTests : IClassFixture<BackendFixture>, IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own directory and no
        /// stored identity or preferences carry over between tests.
        /// </summary>
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-platform-" + Guid.NewGuid().ToString("N"));
        private readonly BackendFixture _backend;

        public PlatformJobsTests(BackendFixture backend)
        {
            _backend = backend;
            // Runs before each test, so every HostRun below starts on an install that is already
            // signed in.
            SignedInInstall(_install, backend);
        }

        [Fact]
        public void TappedNotificationOpensItsPageAndAPushMessageOpensTheStore()
        {
            using var app = new HostRun(_install, launch: "notification navigation-path=SettingsPage");
            app.WaitFor("== SettingsPage");
            app.Send("token test-push-token");
            app.Send("message open-app-store=true");
            // The store is not a page, so the wait checks the host's printed output for the
            // browser call instead of a screen.
            app.WaitFor(_ => app.Printed("-> Browser.OpenAsync market://details/?id="));
            // The pushed token ends up in secure storage as a JSON string value.
            Assert.Contains("\"test-push-token\"", File.ReadAllText(Path.Combine(_install, "data", "secure_storage.json")));
        }

        [Fact]
        public void AppLinkOpensItsPageAndTheAnyProblemShortcutTheContactPage()
        {
            using var app = new HostRun(_install, launch: "link https://app-links.example/invite?navigation-path=SettingsPage");
            app.WaitFor("== SettingsPage");
            app.Send("shortcut any_problem");
            app.WaitFor("== ContactUsPage");
            // A link while the app runs reaches the running activity as a new intent.
            app.Send("link https://app-links.example/invite?navigation-path=SettingsPage");
            app.WaitFor("== SettingsPage");
        }

        [Fact]
        public void InstallReferrerReachesTheServerWithTheNextConfigurationCall()
        {
            using (var app = new HostRun(_install))
            {
                app.WaitFor("== RootTabPage");
                app.Send("referrer utm_source=referrer-test");
                // The first run is disposed only after the referrer is stored, so that the second
                // start can send it.
                app.WaitFor(_ => File.ReadAllText(Path.Combine(_install, "data", "preferences.json")).Contains("utm_source=referrer-test"));
            }

            using (var again = new HostRun(_install))
            {
                again.WaitFor("== RootTabPage");
            }

            var jwt = Regex.Match(File.ReadAllText(Path.Combine(_install, "data", "secure_storage.json")), @"Jwt\\u0022:\\u0022([^\\]+)").Groups[1].Value;
            using var http = new System.Net.Http.HttpClient();
            http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", jwt);
            // The server is queried directly with the guest's token to check that it recorded the
            // referrer.
            var answer = http.PostAsync(new Uri(_backend.BaseUri, "v3.0/GetConfigurationAndUser"), new System.Net.Http.StringContent("{}", System.Text.Encoding.UTF8, "application/json")).Result;
            Assert.Contains("\"referrer\":\"utm_source=referrer-test\"", answer.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ExpiredGuestTokenIsRefreshedAtTheStart()
        {
            var secure = Path.Combine(_install, "data", "secure_storage.json");
            // Group 1 keeps the key and its escaped quotes, so only the value becomes a past date;
            // the assertion then checks that the start replaced it.
            File.WriteAllText(secure, Regex.Replace(File.ReadAllText(secure), @"(JwtExpiration\\u0022:\\u0022)[^\\]+", "${1}2020-01-01T00:00:00Z"));
            using var app = new HostRun(_install);
            app.WaitFor("== RootTabPage");
            Assert.DoesNotContain("2020-01-01", File.ReadAllText(secure));
        }

        [Fact]
        public void SpecialOfferPopupComesAfterTheFirstVisitAndOpensTheOfferPageWithItsCountdown()
        {
            using var app = new HostRun(_install);
            app.WaitFor("== RootTabPage");
            // The first visit ever only marks it; the offer comes with a later check.
            System.Threading.Thread.Sleep(6000);
            // After six seconds the first visit still shows the tab page with no offer over it.
            Assert.StartsWith("== RootTabPage", app.WaitFor("== "));
            // Going home and resuming triggers the later check that brings the offer.
            app.Send("home");
            app.Send("resume");
            app.WaitFor("== OfferSubscriptionPopupPage");
            app.Send("tap Open Offer");
            // The countdown starts once the offer's product has loaded.
            app.WaitFor(s => s.StartsWith("== OfferSubscriptionPage:") && Regex.IsMatch(s, @"\d\d : \d\d : \d\d"));
        }

        public void Dispose()
        {
            try
            {
                // An IOException on delete is ignored, so cleanup never fails a test.
                Directory.Delete(_install, true);
            }
            catch (IOException)
            {
            }
        }
    }

    public class NotificationPayloadTests
    {
        [Fact]
        public void LinkQueryBecomesThePayloadAndNavigationWinsOverTheStore()
        {
            // Both properties go into the link, so the payload has to choose between navigation
            // and the store.
            var link = new DynamicLinkManagerDroid().CreateDeepLinkAsync(
                new DynamicLinkPayload("invite", new Dictionary<string, string> { { "navigation-path", "ProfilePage?Id=a&b=c d" }, { "open-app-store", "true" } }),
                null).Result;
            // The link is stored for the payload manager created next, which takes it as its
            // payload.
            DynamicLinkManagerBase.SetDataLink(link.ToString(), NotificationConfidence.Sure);
            var payload = new NotificationPayloadManager(null, null).TryToTakePayload();
            Assert.Equal(NotificationPayloadType.Navigation, payload.NotificationPayloadType);
            Assert.Equal("ProfilePage?Id=a&b=c d", payload.NotificationProperties["navigation-path"]);
            // The open-app-store value matches regardless of case: "True" counts, while "false"
            // yields Unknown.
            Assert.Equal(NotificationPayloadType.OpenAppStore, new NotificationPayload(NotificationSource.Push, new Dictionary<string, string> { { "open-app-store", "True" } }, false, NotificationConfidence.Sure).NotificationPayloadType);
            Assert.Equal(NotificationPayloadType.Unknown, new NotificationPayload(NotificationSource.Push, new Dictionary<string, string> { { "open-app-store", "false" } }, false, NotificationConfidence.Sure).NotificationPayloadType);
        }
    }
}
