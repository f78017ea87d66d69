using System;
using System.IO;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;

namespace Welrito.Tests.Onboarding
{
    /// <summary>
    /// J6 and J7 through the program's start (the host) against the server stand-in, each on a
    /// fresh install, after guest sign-in.
    /// </summary>
    public class OnboardingTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-onboarding-" + Guid.NewGuid().ToString("N"));

        public OnboardingTests(BackendFixture backend)
        {
        }

        [Fact]
        public void TheViolinAppSkipsTheInstrumentPagesAndKeepsTheInstrument()
        {
            using var app = StartAsGuest();
            var screen = app.WaitFor("== OnboardingInstrumentAvailabilityPage");
            Assert.Contains("Violin", screen);
            Assert.Contains("CurrentInstrumentInternalNameKey\":\"violin", File.ReadAllText(Path.Combine(_install, "data", "preferences.json")).Replace(" ", ""), StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void TheQuestionnaireLeadsToThePaywall()
        {
            using var app = StartAsGuest();
            app.WaitFor("== OnboardingInstrumentAvailabilityPage");
            Step(app, "tap I have", "== OnboardingHintPage");
            Step(app, "tap Continue", "== OnboardingPreferredLearningMethodPage");
            app.Send("tap Self-Study");
            Step(app, "tap Continue", "== OnboardingAgePage");
            app.Send("tap Youth (15-30)");
            Step(app, "tap Continue", "== OnboardingExperiencePage");
            app.Send("tap I've played in the past or started recently, but stopped.");
            Step(app, "tap Continue", "== OnboardingLearningPage");
            app.WaitFor("Books & Videos");
            app.Send("tap Books & Videos");
            Step(app, "tap Continue", "== OnboardingSongPage");
            app.WaitFor("Ode to Joy");
            app.Send("tap Ode to Joy");
            Step(app, "tap Continue", "== OnboardingGreatChoicePage");
            Step(app, "tap Continue", "== OnboardingNotificationPage");
            Step(app, "tap Continue", "== OnboardingPlanPage");
            Assert.Contains("[Enable Free Trial]", Step(app, "tap Continue", "== FreeTrialSubscriptionPage"));
        }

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

        private StartTests.HostRun StartAsGuest()
        {
            var app = new StartTests.HostRun(_install);
            app.WaitFor("== InitialPage");
            app.Send("tap continue");
            return app;
        }

        private static string Step(StartTests.HostRun app, string command, string page)
        {
            app.Send(command);
            return app.WaitFor(page);
        }
    }
}
