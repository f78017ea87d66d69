using System;
using System.IO;
using System.Threading;
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Host;
using Welrito.Mobile.Model;
using Welrito.Tests.RestClient;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.Teacher
{
    /// <summary>
    /// Contacting the teacher and contacting us through the program's own start (in this process, as the host runs it), as a
    /// guest against the server stand-in; each page is opened by the name its callers navigate to.
    /// </summary>
    [Collection("In-process app")]
    public class TeacherAndSupportTests : IClassFixture<BackendFixture>
    {
        private readonly string _backendLog;

        public TeacherAndSupportTests(BackendFixture backend) => _backendLog = Path.Combine(backend.BackendDir, ".run", "backend.log");

        [Fact]
        public void TeacherChatSendsTheQuestionAndShowsTheAssistantsAnswerThenAsksOnLeaving()
        {
            InProcessApp.Open("TeacherAiPage", "== TeacherAiPage", new NavigationParameters { { "TeacherModelKey", Teacher } });
            InProcessApp.WaitFor("[Send]");
            InProcessApp.Screen.Type(1, "How do I hold the bow?");
            InProcessApp.Screen.Tap("Send");
            InProcessApp.WaitFor("(\"How do I hold the bow?\")");
            // Marks the log's current length so the check below searches only lines appended after
            // this point; an earlier ReportTeacherChatClosed entry in the shared log would
            // otherwise satisfy it.
            var logged = File.ReadAllText(_backendLog).Length;
            InProcessApp.Screen.Back();
            InProcessApp.WaitFor("!! Was this message helpful?");
            InProcessApp.Screen.Tap("Yes, that was helpful");
            InProcessApp.Screen.WaitFor(_ => File.ReadAllText(_backendLog).Substring(logged).Contains("ReportTeacherChatClosed -> 204"), 15_000);
            // Reads the log again so the test fails when the entry never appeared, whatever the
            // wait above returned.
            Assert.Contains("ReportTeacherChatClosed -> 204", File.ReadAllText(_backendLog).Substring(logged));
        }

        [Fact]
        public void AskTeacherFormCreatesATicketAndLeaves()
        {
            InProcessApp.Open("AskTeacherPage", "How can Support help you?", new NavigationParameters { { "CurrentTeacherNavParamKey", Teacher } });
            InProcessApp.Screen.Tap("Confirm");
            // Confirm with no option picked must keep the choice screen showing.
            Assert.Contains("How can Support help you?", InProcessApp.Screen.Settle());
            InProcessApp.Screen.Tap("I have a Problem with the App");
            InProcessApp.Screen.Tap("Confirm");
            InProcessApp.WaitFor("Describe problem");
            InProcessApp.Screen.Type(1, "The metronome is silent");
            InProcessApp.Screen.Tap("Confirm");
            InProcessApp.WaitFor("Email Address?");
            // Clearing the address is what brings up the required-field message.
            InProcessApp.Screen.Type(1, "");
            InProcessApp.WaitFor("Email is required");
            InProcessApp.Screen.Type(1, "ann@mail.example");
            InProcessApp.Screen.Tap("Inquire");
            InProcessApp.WaitFor("== AskTeacherPage", 20_000, false);
        }

        [Fact]
        public void ContactUsSubmitsOnlyAMessageWithAValidOrNoAddress()
        {
            InProcessApp.Open("ViolinTunerHelpSheet", "Report a problem");
            InProcessApp.Screen.Tap("Report a problem");
            InProcessApp.WaitFor("== ContactUsPage");
            InProcessApp.Screen.Tap("Submit");
            InProcessApp.Screen.Type(1, "not-an-address");
            InProcessApp.Screen.Type(2, "The tuner does not react");
            InProcessApp.Screen.Tap("Submit");
            // An invalid address keeps the form open even with a message filled in.
            Assert.StartsWith("== ContactUsPage", InProcessApp.Screen.Settle(2000));
            // An empty address is accepted, so this submit goes through.
            InProcessApp.Screen.Type(1, "");
            InProcessApp.Screen.Tap("Submit");
            InProcessApp.WaitFor("== ContactUsPage", 10_000, false);
            // Fetches the app's configured Slack webhook address; the assertion needs the response
            // there to contain the submitted message.
            var slack = new System.Net.Http.HttpClient().GetStringAsync(Mobile.App.ResolvePrismService<Mobile.AppSettings.IAppSettingsProvider>().GetAppSettings().SlackWebhookUrl);
            Assert.Contains("The tuner does not react", slack.GetAwaiter().GetResult());
        }

        private static TeacherModel Teacher => new TeacherModel { Name = "Violin teacher", Image = "violin_teacher_avatar_circle.png" };
    }
}
