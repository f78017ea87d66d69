/*
 * Finds the server's folder by walking up from the test binaries, reads the base URL from the
 * Backend__Url environment variable or else the Backend:Url entry of the folder's
 * appsettings.json, and, if a GET on that URL fails, runs the folder's run script once and probes
 * again. Client builds TaltatraClients whose pipeline adds the app's headers on each attempt and
 * whose credential returns a fixed token. SignInAnonymouslyAsync uses an unauthenticated client to
 * create a user, then returns a second client carrying that user's token. PasswordlessCodeAsync
 * reads codes from the server's log file under .run in the same folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Common;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Tests.RestClient
{
    /// <summary>
    /// The app's server (stubs/Welrito.Backend) at the base URL the app's setting names ($Backend__Url, else Backend:Url
    /// of its appsettings.json), started with its run script if it doesn't answer and left running; and TaltatraClients
    /// built as Welrito.Mobile's IdentityInfoHandlerBase builds them.
    /// </summary>
    public sealed class BackendFixture
    {
        /// <summary>
        /// Default value of the version header; a test passes a lower version to get the
        /// forced-update answer, status 426.
        /// </summary>
        public const string AppVersion = "5.0.0";

        public string BackendDir { get; }
        public Uri BaseUri { get; }

        public BackendFixture()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // One parent per pass; at the filesystem root Parent is null, so the loop throws
            // instead of spinning.
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "Welrito.Backend", "run")))
            {
                dir = dir.Parent ?? throw new InvalidOperationException("stubs/Welrito.Backend not found above the test binaries");
            }
            BackendDir = Path.Combine(dir.FullName, "stubs", "Welrito.Backend");
            using var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(BackendDir, "appsettings.json")), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            // The environment variable wins, and ?? short-circuits, so GetProperty only runs, and
            // only throws on a missing Backend or Url entry, when the variable is unset.
            BaseUri = new Uri(Environment.GetEnvironmentVariable("Backend__Url") ?? settings.RootElement.GetProperty("Backend").GetProperty("Url").GetString());
            if (!Answers())
            {
                // The script is run through bash with --background and is started at most once per
                // fixture; the fixture never stops the server it starts.
                using var run = Process.Start(new ProcessStartInfo("bash", new[] { Path.Combine(BackendDir, "run"), "--background" }));
                // Waits for the script process to exit, up to 180 s, and then makes exactly one
                // more probe with no retry loop. A second failure throws, so every test in the
                // class fails at fixture construction.
                run.WaitForExit(180_000);
                if (!Answers())
                {
                    throw new InvalidOperationException($"the backend stand-in does not answer at {BaseUri}");
                }
            }
        }

        private bool Answers()
        {
            // The 3-second timeout makes an unreachable host fail fast instead of waiting for
            // HttpClient's default timeout.
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
            try
            {
                // Blocks on the async call, since a constructor can't await. A non-2xx status
                // counts as not answering, and so does any exception, such as a refused
                // connection, a timeout or an unknown host.
                return http.GetAsync(BaseUri).GetAwaiter().GetResult().IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary> Stands in for Welrito.Mobile's AppHeadersPolicy: the app's headers under Welrito.Common RestHeaders' names. </summary>
        private sealed class AppHeadersPolicy : HttpPipelineSynchronousPolicy
        {
            private readonly string _appVersion;
            private readonly string _instrumentGroup;

            public AppHeadersPolicy(string appVersion, string instrumentGroup)
            {
                _appVersion = appVersion;
                _instrumentGroup = instrumentGroup;
            }

            /// <summary>
            /// SetValue replaces a header of the same name, so running this policy again on a retry
            /// leaves one value per header rather than duplicates.
            /// </summary>
            public override void OnSendingRequest(HttpMessage message)
            {
                var headers = message.Request.Headers;
                headers.SetValue(RestHeaders.AppVersionHeader, _appVersion);
                headers.SetValue(RestHeaders.AppPlatformHeader, "android");
                headers.SetValue(RestHeaders.AppNameHeader, "welrito");
                headers.SetValue(RestHeaders.AppIso639CodeHeader, "en");
                headers.SetValue(RestHeaders.ScreenDensity, "2.5");
                // The instrument group header is sent only when one is given; the challenge test
                // compares a violin client with a piano client through this header.
                if (_instrumentGroup != null)
                {
                    headers.SetValue(RestHeaders.InstrumentGroupHeader, _instrumentGroup);
                }
            }
        }

        /// <summary> A client whose bearer token is <paramref name="jwt"/> (empty: the app's unauthenticated client). </summary>
        public TaltatraClient Client(string jwt = "", string appVersion = AppVersion, string instrumentGroup = null)
        {
            var options = new CustomTaltatraClientOptions();
            // PerRetry places the policy inside the retry loop, so every attempt, not just the
            // first, carries the headers.
            options.AddPolicy(new AppHeadersPolicy(appVersion, instrumentGroup), HttpPipelinePosition.PerRetry);
            // The delegate ignores its context and always returns the given token with the largest
            // possible expiry, so the credential is never treated as expired.
            var credential = DelegatedTokenCredential.Create((context, cancellationToken) => new AccessToken(jwt, DateTimeOffset.MaxValue));
            return new TaltatraClient(credential, BaseUri, options);
        }

        /// <summary> A new anonymous user, as the app's onboarding signs in, and a client with its token. </summary>
        public async Task<(TaltatraClient Client, AnonymousAuthResult Auth)> SignInAnonymouslyAsync(string instrumentGroup = null)
        {
            // A new Guid per call makes each sign-in create a separate user, so tests never share
            // one.
            var request = new AnonymousUserCreationRequest(Guid.NewGuid(), "en", "<anonymous-user-creation-key>") { TimeZone = "Europe/Berlin" };
            var auth = (await Client().CreateOrGetAnonymousUserAsync(request)).Value;
            // The instrument group goes only to the authenticated client; the creation call is
            // made without it.
            return (Client(auth.Jwt, instrumentGroup: instrumentGroup), auth);
        }

        /// <summary> The code the server "mails": it prints it to its log. </summary>
        public async Task<string> PasswordlessCodeAsync(string email)
        {
            var prefix = $"passwordless code for {email}: ";
            // Polls up to 50 times, 100 ms apart, so a code has roughly five seconds plus read
            // time to reach the log.
            for (var attempt = 0; attempt < 50; attempt++)
            {
                // FileShare.ReadWrite lets the file be opened while the server still holds it open
                // for writing; the file is reread from the start on each attempt.
                using (var reader = new StreamReader(new FileStream(Path.Combine(BackendDir, ".run", "backend.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // LastOrDefault picks the newest matching line, so after a resend the latest
                    // code for the address wins over earlier ones.
                    var line = (await reader.ReadToEndAsync()).Split('\n').LastOrDefault(l => l.StartsWith(prefix, StringComparison.Ordinal));
                    if (line != null)
                    {
                        // Trim drops a trailing \r left by splitting CRLF lines on '\n', as well
                        // as spaces around the code.
                        return line.Substring(prefix.Length).Trim();
                    }
                }
                await Task.Delay(100);
            }
            throw new InvalidOperationException($"no passwordless code for {email} in the backend's log");
        }
    }
}
