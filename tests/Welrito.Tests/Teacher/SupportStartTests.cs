using System;
using System.IO;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;

namespace Welrito.Tests.Teacher
{
    /// <summary>
    /// The settings and the online-tutor info through the program's start (the host) against the server stand-in, each as a guest
    /// who went through onboarding (the trumpeter walking it), on a fresh install.
    /// </summary>
    public class SupportStartTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-tutor-" + Guid.NewGuid().ToString("N"));

        private readonly BackendFixture _backend;

        public SupportStartTests(BackendFixture backend) => _backend = backend;

        [Fact]
        public void SettingsHideTheReferenceEntryOpenTheTermsOfferPremiumAndClearTheCacheBackToTheTabPage()
        {
            using var app = StartTests.OnProfileTab(_install, _backend);
            app.Send("tap fa-cog");
            Assert.DoesNotContain("ReferencePage", app.WaitFor("== SettingsPage"));
            app.Send("tap Terms of Service");
            app.WaitFor(_ => app.Printed("-> Device.OpenUri https://help.example/terms-of-service"));
            app.Send("tap Discover Premium");
            app.WaitFor("== SimpleSubscriptionPage");
            app.Send("back");
            app.WaitFor("== SettingsPage");
            app.Send("tap Clear Cache");
            app.WaitFor(screen => screen.StartsWith("== RootTabPage") || screen.StartsWith("== OfferSubscriptionPopupPage"));
            Assert.True(app.Printed("~~ toast: Cache cleared"));
        }

        // The server stand-in supports lesson booking: the trumpet app on a German device offers it.
        [Fact]
        public void AGermanTrumpetersLessonLeadsToTheTutorInfoWhoseBookingFormChecksItsFieldsAndSendsTheBooking()
        {
            using var app = new StartTests.HostRun(_install, TrumpetApp(_install), locale: "de_DE.UTF-8");
            app.WaitFor("== InitialPage", 120_000);
            // The trumpet has no onboarding songs: the song page's Skip leads on.
            StartTests.Onboard(app, skipSong: true);
            app.WaitFor("Your First Trumpet Notes", 120_000);
            for (var tries = 0; tries < 10 && !app.Printed("Buzzing the lips"); tries++)
            {
                app.Send("tap Your First Trumpet Notes");
                app.Send("wait 2000");
            }

            app.WaitFor(screen => screen.StartsWith("== LessonDetailPage") && screen.Contains("Lessons with a Simply Music Teacher"));
            app.Send("tap Contact Me");
            Assert.Contains("Simply Music Online connects you", app.WaitFor("== OnlineTutorInfoPage"));
            app.Send("tap Contact Me");
            app.WaitFor("== ContactFormPage");
            app.Send("tap Contact Me");
            Assert.Contains("Name is required", app.WaitFor("Selecting an option is required."));
            foreach (var command in new[] { "tap By appointment", "type 1 Ann", "type 2 Germany", "type 3 12345", "type 4 ann@mail.example", "tap Contact Me" })
            {
                app.Send(command);
            }

            app.WaitFor("== ContactFormSuccessPopupPage");
            app.Send("tap Okay");
            app.WaitFor("== OnlineTutorInfoPage");
        }

        /// <summary>The trumpet app's assets (its settings name the Trumpet group; the fonts the score sheet draws with) under the install.</summary>
        internal static string TrumpetApp(string install)
        {
            return StartTests.Assets(install, settings => settings.Replace("\"Violin\"", "\"Trumpet\""));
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
    }
}
