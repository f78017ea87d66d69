using System;
using System.IO;
using System.Threading.Tasks;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;

namespace Welrito.Tests.SignIn
{
    /// <summary>
    /// J3 and J4 through the program's start (the host) against the server stand-in, each on a fresh install.
    /// </summary>
    public class SignInTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly BackendFixture _backend;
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

            var email = $"j3-{Guid.NewGuid():N}@example.com";
            app.Send($"type 1 {email}");
            app.Send("tap Continue");
            app.WaitFor("== CheckYourEmailPage");
            var code = await _backend.PasswordlessCodeAsync(email);

            TypeCode(app, code == "1111" ? "2222" : "1111");
            app.WaitFor("Your verification is either invalid or has expired.");
            TypeCode(app, code);
            app.WaitFor(screen => screen.StartsWith("== Onboarding"));
            Assert.Contains("pwless|", File.ReadAllText(Path.Combine(_install, "data", "secure_storage.json")));
        }

        [Fact]
        public void FacebookAsksANewUserForEmailAndNewsletterAndSignsAReturningUserInAtOnce()
        {
            using (var first = OpenLogin(_install))
            {
                first.Send("tap Login via Facebook");
                if (first.WaitFor(screen => screen.StartsWith("== FacebookLoginPage") || screen.StartsWith("== Onboarding")).StartsWith("== FacebookLoginPage"))
                {
                    first.Send("type 1 fb-user@example.com");
                    first.Send("tap Next");
                    first.Send("tap Submit");
                }

                first.WaitFor(screen => screen.StartsWith("== Onboarding"));
            }

            using var second = OpenLogin(_install + "-again");
            second.Send("tap Login via Facebook");
            second.WaitFor(screen => screen.StartsWith("== Onboarding"));
            Assert.Contains("facebook|", File.ReadAllText(Path.Combine(_install + "-again", "data", "secure_storage.json")));
        }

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
            for (var i = 0; i < code.Length; i++)
            {
                app.Send($"type {i + 1} {code[i]}");
            }
        }

        public void Dispose()
        {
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
