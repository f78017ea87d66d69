using System;
using System.IO;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;

namespace Welrito.Tests.Teacher
{
    /// <summary>
    /// J42 through the program's start (the host) against the server stand-in, which supports lesson
    /// booking: the trumpet app on a German device, a guest who went through onboarding.
    /// </summary>
    public class TutorInfoTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-tutor-" + Guid.NewGuid().ToString("N"));

        private readonly BackendFixture _backend;

        public TutorInfoTests(BackendFixture backend) => _backend = backend;

        [Fact]
        public void AGermanTrumpetersLessonLeadsToTheTutorInfoWhoseBookingFormChecksItsFieldsAndSendsTheBooking()
        {
            var assets = Directory.CreateDirectory(Path.Combine(_install, "assets")).FullName;
            var from = Environment.GetEnvironmentVariable("WELRITO_ANDROID_ASSETS") ?? Path.Combine(AppContext.BaseDirectory, "Assets");
            File.WriteAllText(Path.Combine(assets, "AppSettings.json"), File.ReadAllText(Path.Combine(from, "AppSettings.json")).Replace("\"Violin\"", "\"Trumpet\""));
            StartTests.SignedInInstall(_install, _backend, assets, "trumpet");
            using var app = new StartTests.HostRun(_install, assets, locale: "de_DE.UTF-8");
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
