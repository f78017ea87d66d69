/*
 * Drives the app host through onboarding by sending tap commands and waiting for screen text. It
 * then checks what a run leaves in a temporary install directory: preferences, download cache and
 * secure storage. Helpers start a run as a guest, walk command-and-wait sequences, and seed
 * preferences.json before a run. Seeding lets a test start as a returning device or with an
 * instrument already chosen. One backend fixture serves the whole class, while each test instance
 * has its own install directory, deleted on dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;

namespace Welrito.Tests.Onboarding
{
    /// <summary>
    /// Onboarding up to the tab page through the program's start (the host) against the server stand-in, each on a fresh
    /// install (or one seeded as a device that has been through it), after guest sign-in.
    /// </summary>
    public class OnboardingTests : IClassFixture<BackendFixture>, IDisposable
    {
        // The install's AppCenter id, which prefixes its stored preferences.
        private const string Device = "0b0a0d00-0000-4000-8000-000000000008";

        /// <summary>
        /// A new GUID per test instance keeps every test's install separate.
        /// </summary>
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-onboarding-" + Guid.NewGuid().ToString("N"));

        private readonly BackendFixture _backend;

        public OnboardingTests(BackendFixture backend) => _backend = backend;

        [Fact]
        public void AnAppForAllGroupsAsksTheGroupThenTheTypeAndKeepsTheInstrument()
        {
            using var app = StartAsGuest(AssetsWithoutGroup());
            var groups = app.WaitFor("== OnboardingInstrumentGroupPage");
            Assert.Contains("Viola", groups);
            app.Send("tap Piano");
            Assert.Contains("Keyboard", Step(app, "tap Continue", "== OnboardingInstrumentTypePage"));
            app.Send("tap Keyboard");
            Assert.Contains("Do you have a Keyboard?", Step(app, "tap Continue", "== OnboardingInstrumentAvailabilityPage"));
            // Preferences strips spaces, so the key and value match however the JSON was indented.
            Assert.Contains("CurrentInstrumentInternalNameKey\":\"keyboard", Preferences());
        }

        [Fact]
        public void TheViolinAppSkipsTheInstrumentPagesAndKeepsTheInstrument()
        {
            using var app = StartAsGuest();
            var screen = app.WaitFor("== OnboardingInstrumentAvailabilityPage");
            Assert.Contains("Violin", screen);
            // The stored name is matched case-insensitively.
            Assert.Contains("CurrentInstrumentInternalNameKey\":\"violin", Preferences(), StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void TheQuestionnaireLeadsToThePaywall()
        {
            using var app = StartAsGuest();
            ToThePlan(app);
            Assert.Contains("[Enable Free Trial]", Step(app, "tap Continue", "== FreeTrialSubscriptionPage"));
            // The chosen sample song's audio came from the server (kept in the download cache).
            Assert.Contains("/files/audio/", string.Concat(Directory.GetFiles(Path.Combine(_install, "local"), "blobs.db*", SearchOption.AllDirectories).Select(File.ReadAllText)));
        }

        [Fact]
        public void AnUnpaidTrialAndTheSkippedOffersEndInTheTabPage()
        {
            // A device first installed with the version that runs the promotional-offer split test,
            // in its branch with the offer.
            Seed(("InitialInstallAppVersion", "5.43.0"), ("splittest-PromotionOfferSplitTest-2", "0"));
            // The seed is written before the first start, so the app reads it at launch.
            using var app = StartAsGuest();
            ToThePlan(app);
            Walk(app, "tap Continue", "== FreeTrialSubscriptionPage", "tap Enable Free Trial");
            // Enabling the trial without paying brings up the downgrade alert.
            app.WaitFor("!! Access Downgrade");
            // The open alert takes every touch: the paywall's close icon beneath it does nothing.
            app.Send("tap fa-times");
            app.Send("tap Cancel My Trial");
            // Waits until the paywall shows again with no alert ("!!") over it.
            app.WaitFor(screen => screen.StartsWith("== FreeTrialSubscriptionPage") && !screen.Contains("!!"));
            Step(app, "tap fa-times", "== SocialProofPage");
            Step(app, "tap Continue", "== PromotionalPage");
            Assert.Contains("save 30%", Step(app, "tap Continue", "== OnboardingSpecialOfferPage"));
            Step(app, "tap fa-times", "== ConfirmationSkipSpecialOfferPopupPage");
            Assert.Contains("Holding the Violin", Step(app, "tap Dismiss", "== RootTabPage"));
        }

        [Fact]
        public async System.Threading.Tasks.Task ASubscriberGoesFromThePlanPastThePaywall()
        {
            // The first run only signs in the guest; disposing it leaves the install's secure
            // storage behind.
            using (var first = StartAsGuest())
            {
                first.WaitFor("== OnboardingInstrumentAvailabilityPage");
            }

            // The guest subscribed elsewhere (the server knows it; the store on this device does not).
            var identity = JsonDocument.Parse(File.ReadAllText(Path.Combine(_install, "data", "secure_storage.json"))).RootElement
                .EnumerateObject().First(p => p.Name.EndsWith("-IdentityInfo")).Value.GetString();
            // The stored identity value is itself a JSON string, so it is parsed a second time to
            // reach the JWT.
            var jwt = JsonDocument.Parse(identity).RootElement.GetProperty("AnonymousAuthToken").GetProperty("Jwt").GetString();
            // The subscription is created on the server for that guest's token, so the second run
            // of the same install goes from the plan straight to the tab page.
            await _backend.Client(jwt).CreateSubscriptionAsync(new Mobile.RestClient.Proxy.Models.SubscriptionCreationRequest("gpa.test-8", "welrito_premium_yearly", DateTimeOffset.UtcNow, 1));

            using var app = StartAsGuest();
            ToThePlan(app);
            Step(app, "tap Continue", "== RootTabPage");
        }

        [Fact]
        public void EachTabOfTheViolinTabPageOpens()
        {
            using var app = Onboarded("violin");
            app.WaitFor("Holding the Violin");
            foreach (var (tab, content) in new[] { ("Explore Songs", "Classics"), ("Challenges", "Weekly Challenge"), ("Tune", "Tune Violin"), ("Profile", "Musician"), ("My Learn Path", "Holding the Violin") })
            {
                app.Send("tap " + tab);
                app.WaitFor(content);
            }
        }

        [Fact]
        public void APianoHasTwoTabsAndChangingToViolinInSettingsGivesItsTabs()
        {
            using var app = Onboarded("piano", AssetsWithoutGroup());
            var tabs = app.WaitFor("== RootTabPage");
            Assert.Contains("Explore Songs", tabs);
            // Without a preconfigured group, the piano tab page shows Explore Songs but no
            // Challenges tab.
            Assert.DoesNotContain("Challenges", tabs);
            Walk(app, "tap Profile", "[fa-cog]", "tap fa-cog", "== SettingsPage", "tap Change Instrument", "== OnboardingInstrumentGroupPage", "tap Violin", "tap Continue", "== RootTabPage");
            app.WaitFor("Tune");
        }

        /// <summary>
        /// An IOException while deleting is swallowed, so an install that cannot be removed does
        /// not fail the test.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Directory.Delete(_install, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The returned run is still open, and callers dispose it.
        /// </summary>
        private StartTests.HostRun StartAsGuest(string assets = null)
        {
            var app = new StartTests.HostRun(_install, assets);
            app.WaitFor("== InitialPage");
            app.Send("tap continue");
            return app;
        }

        /// <summary>The violin questionnaire from the availability page to the plan.</summary>
        private static void ToThePlan(StartTests.HostRun app)
        {
            // Walk only sends lines beginning with "tap "; every other line is waited for, so a
            // misspelled command would hang as a wait.
            Walk(app, "== OnboardingInstrumentAvailabilityPage", "tap I have", "== OnboardingHintPage", "tap Continue", "== OnboardingPreferredLearningMethodPage",
                "tap Self-Study", "tap Continue", "== OnboardingAgePage", "tap Youth (15-30)", "tap Continue", "Have you played the Violin?",
                "tap I've played in the past or started recently, but stopped.", "tap Continue", "Books & Videos", "tap Books & Videos", "tap Continue",
                "Ode to Joy", "tap Ode to Joy", "tap Continue", "== OnboardingGreatChoicePage", "tap Continue", "== OnboardingNotificationPage",
                "tap Continue", "== OnboardingPlanPage");
        }

        /// <summary>Sends each command and waits for each other line to show.</summary>
        private static void Walk(StartTests.HostRun app, params string[] lines)
        {
            foreach (var line in lines)
            {
                // Any other command, such as "back", would be waited for as text, so such commands
                // must be sent directly.
                if (line.StartsWith("tap "))
                {
                    app.Send(line);
                }
                else
                {
                    app.WaitFor(line);
                }
            }
        }

        /// <summary>
        /// Returns the screen text that matched, so callers can assert on it.
        /// </summary>
        private static string Step(StartTests.HostRun app, string command, string page)
        {
            app.Send(command);
            return app.WaitFor(page);
        }

        private string Preferences() => File.ReadAllText(Path.Combine(_install, "data", "preferences.json")).Replace(" ", "");

        /// <summary>Adds preferences as the install's device keeps them.</summary>
        private void Seed(params (string Key, string Value)[] preferences)
        {
            // Writing the install id first keeps the Device prefix of seeded keys matching the id
            // the app uses.
            Directory.CreateDirectory(Path.Combine(_install, "local", "Microsoft.AppCenter"));
            File.WriteAllText(Path.Combine(_install, "local", "Microsoft.AppCenter", "InstallId"), Device);
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(_install, "data")).FullName, "preferences.json");
            // Entries already in the file are kept, and a seeded key overwrites an existing one of
            // the same name.
            var stored = File.Exists(file) ? JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(File.ReadAllText(file)) : new System.Collections.Generic.Dictionary<string, string>();
            foreach (var (key, value) in preferences)
            {
                stored[$"{Device}-{key}"] = value;
            }

            File.WriteAllText(file, JsonSerializer.Serialize(stored));
        }

        /// <summary>A guest who went through onboarding with this instrument, started again.</summary>
        private StartTests.HostRun Onboarded(string instrument, string assets = null)
        {
            // Seed with no pairs fixes the install id before the first run, so that run's
            // preferences use the Device prefix.
            Seed();
            using (var first = StartAsGuest(assets))
            {
                // Any onboarding page means the guest sign-in has completed.
                first.WaitFor(screen => screen.StartsWith("== Onboarding"));
            }

            // With the instrument set and the preload page marked seen, the next start goes past
            // onboarding.
            Seed(("CurrentInstrumentInternalNameKey", instrument), ("hasPreloadLearnPathPageAlreadySeen", "True"));
            // This run is not signed in again; callers wait for the screen they expect.
            return new StartTests.HostRun(_install, assets);
        }

        /// <summary>The app's settings without a preconfigured instrument group (an app for all groups).</summary>
        private string AssetsWithoutGroup()
        {
            // Every settings line naming InstrumentGroupInternalName is dropped before the assets
            // are written.
            return StartTests.Assets(_install, settings => string.Join("\n", settings.Split('\n').Where(line => !line.Contains("\"InstrumentGroupInternalName\""))));
        }
    }
}
