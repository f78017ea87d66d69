using System;
using System.IO;
using System.Threading;
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Host;
using Welrito.Mobile.Model;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.Teacher
{
    /// <summary>
    /// J38, J41, J42 through the program's own start (in this process, as the host runs it), as a
    /// guest against the server stand-in; each page is opened by the name its callers navigate to.
    /// </summary>
    [Collection("In-process app")]
    public class TeacherAndSupportTests
    {
        private static readonly Lazy<AppScreen> App = new Lazy<AppScreen>(Start);

        [Fact]
        public void TeacherChatSendsTheQuestionAndShowsTheAssistantsAnswerThenAsksOnLeaving()
        {
            Open("TeacherAiPage", "== TeacherAiPage", new NavigationParameters { { "TeacherModelKey", Teacher } });
            WaitFor("[Send]");
            App.Value.Type(1, "How do I hold the bow?");
            App.Value.Tap("Send");
            WaitFor("(\"How do I hold the bow?\")");
            App.Value.Back();
            WaitFor("!! Was this message helpful?");
            App.Value.Tap("Yes, that was helpful");
        }

        [Fact]
        public void AskTeacherFormCreatesATicketAndLeaves()
        {
            Open("AskTeacherPage", "How can Support help you?", new NavigationParameters { { "CurrentTeacherNavParamKey", Teacher } });
            App.Value.Tap("Confirm");
            Assert.Contains("How can Support help you?", App.Value.Settle());
            App.Value.Tap("I have a Problem with the App");
            App.Value.Tap("Confirm");
            WaitFor("Describe problem");
            App.Value.Type(1, "The metronome is silent");
            App.Value.Tap("Confirm");
            WaitFor("Email Address?");
            App.Value.Type(1, "ann@mail.example");
            App.Value.Tap("Inquire");
            WaitFor(App.Value, "== AskTeacherPage", 20_000, false);
        }

        [Fact]
        public void ContactUsSubmitsOnlyAMessageWithAValidOrNoAddress()
        {
            Open("ContactUsPage", "== ContactUsPage");
            App.Value.Tap("Submit");
            App.Value.Type(1, "not-an-address");
            App.Value.Type(2, "The tuner does not react");
            App.Value.Tap("Submit");
            Assert.StartsWith("== ContactUsPage", App.Value.Settle(2000));
            App.Value.Back();
            WaitFor(App.Value, "== ContactUsPage", 10_000, false);
        }

        [Fact]
        public void TutorInfoLeadsToTheBookingFormWhichChecksItsFieldsAndSendsTheBooking()
        {
            Open("OnlineTutorInfoPage", "Lessons with a Simply Music Teacher");
            App.Value.Tap("Contact Me");
            WaitFor("== ContactFormPage");
            App.Value.Tap("Contact Me");
            var screen = WaitFor("Selecting an option is required.");
            Assert.Contains("Name is required", screen);

            App.Value.Tap("By appointment");
            App.Value.Type(1, "Ann");
            App.Value.Type(2, "Germany");
            App.Value.Type(3, "12345");
            App.Value.Type(4, "ann@mail.example");
            App.Value.Tap("Contact Me");
            WaitFor("== ContactFormSuccessPopupPage");
            App.Value.Tap("Okay");
            WaitFor("== OnlineTutorInfoPage");
        }

        private static TeacherModel Teacher => new TeacherModel { Name = "Violin teacher", Image = "violin_teacher_avatar_circle.png" };

        private static AppScreen Start()
        {
            var install = Path.Combine(Path.GetTempPath(), "welrito-teacher-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("WELRITO_ANDROID_DATA", Path.Combine(install, "data"));
            var screen = new AppScreen(Path.Combine(install, "screen"));
            screen.Start();
            WaitFor(screen, "== InitialPage");
            return screen;
        }

        private static void Open(string page, string expected, INavigationParameters parameters = null)
        {
            _ = App.Value;
            MainThreadDispatcher.Invoke(() => new PageNavigationService(Mobile.App.ResolvePrismService<IContainerExtension>())
                .NavigateAsync(page, parameters ?? new NavigationParameters()));
            WaitFor(expected);
        }

        private static string WaitFor(string text, int timeoutMs = 60_000) => WaitFor(App.Value, text, timeoutMs);

        private static string WaitFor(AppScreen screen, string text, int timeoutMs = 60_000, bool shownOrGone = true)
        {
            var shown = string.Empty;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < timeoutMs && (shown.Length == 0 || shown.Contains(text) != shownOrGone))
            {
                Thread.Sleep(200);
                shown = screen.Settle(500);
            }

            Assert.True(shown.Contains(text) == shownOrGone, shown);
            return shown;
        }
    }
}
