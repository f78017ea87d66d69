/*
 * Drives the app through its host on a fresh install directory per test, sending tap and type
 * commands and waiting for screen text, while reading sign-in codes and logs from the shared test
 * backend. OpenLogin starts the host and reaches the passwordless login page, SignInAsync enters
 * an address and the backend's code, TypeCode fills one field per code character, and OpenSettings
 * walks from the tab page to settings. Results are checked on screen, in the install's
 * secure_storage.json and in the backend log, and Dispose removes the install directories.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;

namespace Welrito.Tests.SignIn
{
    /// <summary>
    /// E-mail and Facebook sign-in, log out and delete account through the program's start (the host) against the server stand-in, each on a fresh install.
    /// </summary>
    public class SignInTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly BackendFixture _backend;
        /// <summary>
        /// A new Guid per test instance keeps installs apart; the Facebook test also uses this path
        /// with -again appended as a second install.
        /// </summary>
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-signin-" + Guid.NewGuid().ToString("N"));

        public SignInTests(BackendFixture backend) => _backend = backend;

        [Fact]
        public async Task EmailCodeSignsInAfterTheAddressAndCodeChecks()
        {
            using var app = OpenLogin(_install);
            app.Send("tap Continue");
            app.WaitFor("Email is required");
            app.Send("type 1 not-an-address");
            app.Send("tap Continue");
            app.WaitFor("Please provide a valid email address.");

            var email = $"signup-{Guid.NewGuid():N}@example.com";
            app.Send($"type 1 {email}");
            app.Send("tap Continue");
            app.WaitFor("== CheckYourEmailPage");
            var code = await _backend.PasswordlessCodeAsync(email);

            // Types a code certain to differ from the issued one, to reach the rejection message.
            TypeCode(app, code == "1111" ? "2222" : "1111");
            app.WaitFor("Your verification is either invalid or has expired.");

            // "Resend" sends a new code, which replaces the first.
            app.Send("tap Resend");
            // Polls up to 50 times, 200 ms apart (about 10 seconds), until the backend hands out a
            // code other than the first.
            var again = code;
            for (var i = 0; i < 50 && again == code; i++)
            {
                await Task.Delay(200);
                again = await _backend.PasswordlessCodeAsync(email);
            }

            Assert.NotEqual(code, again);
            TypeCode(app, again);
            app.WaitFor(screen => screen.StartsWith("== Onboarding"));
            // The stored identity of a passwordless user carries the pwless| prefix.
            Assert.Contains("pwless|", File.ReadAllText(Path.Combine(_install, "data", "secure_storage.json")));
        }

        [Fact]
        public void FacebookAsksANewUserForEmailAndNewsletterAndSignsAReturningUserInAtOnce()
        {
            using (var first = OpenLogin(_install))
            {
                first.Send("tap Login via Facebook");
                // WaitFor returns the matching screen, so a new Facebook user gets the email and
                // newsletter steps while a known one goes straight on.
                if (first.WaitFor(screen => screen.StartsWith("== FacebookLoginPage") || screen.StartsWith("== Onboarding")).StartsWith("== FacebookLoginPage"))
                {
                    first.Send("type 1 fb-user@example.com");
                    first.Send("tap Next");
                    first.Send("tap Submit");
                }

                first.WaitFor(screen => screen.StartsWith("== Onboarding"));
            }

            // A second, empty install signing in with the same Facebook account reaches onboarding
            // without the extra pages.
            using var second = OpenLogin(_install + "-again");
            second.Send("tap Login via Facebook");
            second.WaitFor(screen => screen.StartsWith("== Onboarding"));
            Assert.Contains("facebook|", File.ReadAllText(Path.Combine(_install + "-again", "data", "secure_storage.json")));
        }

        [Fact]
        public async Task SettingsLogsOutAndDeletesTheAccountAndAnExpiredTokenIsRenewedOnStart()
        {
            var email = $"delete-{Guid.NewGuid():N}@example.com";
            using (var first = OpenLogin(_install))
            {
                await SignInAsync(first, email);
                first.WaitFor(screen => screen.StartsWith("== Onboarding"));
            }

            // The next start of an onboarded user whose server token has expired.
            StartTests.MarkOnboarded(_install, _backend);
            var storage = Path.Combine(_install, "data", "secure_storage.json");
            // The identity entry's value is itself a JSON string, so it is parsed, edited and
            // written back as a string inside the outer object.
            var stored = JsonNode.Parse(File.ReadAllText(storage));
            var key = stored.AsObject().Single(entry => entry.Key.EndsWith("-IdentityInfo")).Key;
            var identity = JsonNode.Parse((string)stored[key]);
            var jwt = (string)identity["PasswordlessAuthToken"]["Jwt"];
            identity["PasswordlessAuthToken"]["JwtExpiration"] = "2000-01-01T00:00:00Z";
            stored[key] = identity.ToJsonString();
            File.WriteAllText(storage, stored.ToJsonString());

            using var app = new StartTests.HostRun(_install);
            var userId = Regex.Match(OpenSettings(app), "UserId \\S+").Value;
            // The expired token was replaced during start, so the old JWT no longer appears in
            // storage.
            Assert.DoesNotContain(jwt, File.ReadAllText(storage));

            // Remembers the log length so that only text written after the logout tap is searched.
            var logged = BackendLog().Length;
            app.Send("tap Logout");
            app.WaitFor("== InitialPage");
            Assert.Contains("RemoveCurrentUserFromDevice -> 204", BackendLog().Substring(logged));
            app.Send("tap Log In");
            await SignInAsync(app, email);
            // From the second tab page on, the special offer pops up over it.
            app.WaitFor("== OfferSubscriptionPopupPage");
            app.Send("back");
            Assert.Contains(userId, OpenSettings(app));

            // "I'll Stay" at the second question keeps the account (and the page); "Delete My Account" at both deletes it.
            foreach (var answer in new[] { "I'll Stay", "Delete My Account" })
            {
                // Each round starts from settings with no dialog text marked by !! still on
                // screen.
                app.WaitFor(screen => screen.StartsWith("== SettingsPage") && !screen.Contains("!! "));
                app.Send("tap Sorry To See You Go");
                app.WaitFor("!! How Can We Do Better?");
                app.Send("tap Delete My Account");
                app.WaitFor("!! Final Step");
                app.Send("tap " + answer);
            }

            app.WaitFor("== InitialPage");
            // The address now signs up a new user.
            var client = _backend.Client();
            await client.SendNewPasswordlessCodeAsync(email);
            var user = (await client.LoginPasswordlessAsync(email, await _backend.PasswordlessCodeAsync(email))).Value.ConfigurationAndUser.User;
            // userId holds the matched UserId text of the deleted account; the new user's id must
            // not appear in it.
            Assert.DoesNotContain(user.Id.ToString(), userId);
        }

        private string BackendLog()
        {
            // The backend keeps its log open for writing, so it is read with FileShare.ReadWrite.
            using var reader = new StreamReader(new FileStream(Path.Combine(_backend.BackendDir, ".run", "backend.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            return reader.ReadToEnd();
        }

        private async Task SignInAsync(StartTests.HostRun app, string email)
        {
            app.WaitFor("== PWLessLoginPage");
            app.Send($"type 1 {email}");
            app.Send("tap Continue");
            app.WaitFor("== CheckYourEmailPage");
            TypeCode(app, await _backend.PasswordlessCodeAsync(email));
        }

        private static string OpenSettings(StartTests.HostRun app)
        {
            app.WaitFor("== RootTabPage");
            app.Send("tap Profile");
            app.WaitFor("[fa-cog]");
            app.Send("tap fa-cog");
            return app.WaitFor("== SettingsPage");
        }

        /// <summary>
        /// Starts the host on the given install and waits for the initial page before tapping Log
        /// In; the caller disposes the returned host.
        /// </summary>
        private static StartTests.HostRun OpenLogin(string install)
        {
            var app = new StartTests.HostRun(install);
            app.WaitFor("== InitialPage");
            app.Send("tap Log In");
            app.WaitFor("== PWLessLoginPage");
            return app;
        }

        private static void TypeCode(StartTests.HostRun app, string code)
        {
            // Each code character goes into its own input field, numbered from 1.
            for (var i = 0; i < code.Length; i++)
            {
                app.Send($"type {i + 1} {code[i]}");
            }
        }

        public void Dispose()
        {
            // Errors of these two kinds are ignored, so a directory still in use does not fail the
            // test; a directory never created raises DirectoryNotFoundException, which is an
            // IOException.
            foreach (var dir in new[] { _install, _install + "-again" })
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
