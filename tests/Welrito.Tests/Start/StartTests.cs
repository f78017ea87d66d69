using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Welrito.Tests.RestClient;
using Xunit;

namespace Welrito.Tests.Start
{
    /// <summary>
    /// The start and continuing as a guest through the program's own start: the host process (MainApplication, MainActivity, the
    /// screen on standard input and output) against the server stand-in, each test on a fresh install.
    /// </summary>
    public class StartTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly BackendFixture _backend;
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-start-" + Guid.NewGuid().ToString("N"));

        public StartTests(BackendFixture backend) => _backend = backend;

        [Fact]
        public void NewUserStartsOnInitialPage()
        {
            using var app = new HostRun(_install);
            var screen = app.WaitFor("== InitialPage");
            Assert.Contains("[continue]", screen);
            Assert.Contains("Already a Member? Log In", screen);
        }

        [Fact]
        public void ContinueAsGuestCreatesTheUserAndShowsTheNextOnboardingScreen()
        {
            using var app = new HostRun(_install);
            app.WaitFor("== InitialPage");
            app.Send("tap continue");
            app.WaitFor(screen => screen.StartsWith("== Onboarding"));
            Assert.Contains("anonymous|", File.ReadAllText(Path.Combine(_install, "data", "secure_storage.json")));
        }

        [Fact]
        public void SecondStartOfASignedInUserGoesPastSignIn()
        {
            SignedInInstall(_install, _backend);
            using var second = new HostRun(_install);
            var shown = second.WaitFor(screen => screen.StartsWith("== ") && !screen.StartsWith("== LoadingPage"));
            Assert.StartsWith("== RootTabPage", shown);
        }

        [Fact]
        public void OfflineStartShowsRetryAndGoesOnWhenTheServerIsBack()
        {
            var port = FreePort();
            // The app's assets with the server setting pointing at a port where nothing answers yet.
            var assets = Path.Combine(_install, "assets");
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets"), "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(assets, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Assets"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }

            var settings = Path.Combine(assets, "AppSettings.json");
            File.WriteAllText(settings, File.ReadAllText(settings).Replace(_backend.BaseUri.Authority, $"127.0.0.1:{port}"));

            using var app = new HostRun(_install, assets);
            app.WaitFor("!! No Internet", 120_000);

            // The server comes back: the port now leads to the server stand-in.
            var back = new TcpListener(IPAddress.Loopback, port);
            back.Start();
            new Thread(() => Forward(back, _backend.BaseUri.Port)) { IsBackground = true }.Start();
            try
            {
                Thread.Sleep(10_000);
                app.Send("tap Retry");
                app.WaitFor("== InitialPage", 120_000);
            }
            finally
            {
                back.Stop();
            }
        }

        /// <summary>A new violinist's onboarding from the InitialPage, each answer then the page it leads to, up to the
        /// free-trial paywall, closed with back (the tab page follows). With skipSong the song page is skipped, as it must be
        /// where the instrument has no onboarding songs (the trumpet).</summary>
        internal static void Onboard(HostRun app, bool skipSong = false)
        {
            var song = skipSong ? new[] { ("Skip", "GreatChoice") } : new[] { ("Ode to Joy", "Song"), ("Continue", "GreatChoice") };
            foreach (var (tap, next) in new[] { ("continue", "InstrumentAvailability"), ("I have one", "Hint"), ("Continue", "PreferredLearningMethod"),
                         ("Self-Study", "PreferredLearningMethod"), ("Continue", "Age"), ("Adult (31-50)", "Age"), ("Continue", "Experience"),
                         ("I've never played or can read music.", "Experience"), ("Continue", "NoExperience"), ("Continue", "Song") }
                         .Concat(song).Concat(new[] { ("Continue", "Notification"), ("Continue", "Plan") }))
            {
                app.Send("tap " + tap);
                app.WaitFor($"== Onboarding{next}Page");
            }

            app.Send("tap Continue");
            app.WaitFor("== FreeTrialSubscriptionPage");
            app.Send("back");
        }

        /// <summary>The app's assets under the install: its settings as changed, and the fonts the score sheet draws with.</summary>
        internal static string Assets(string install, Func<string, string> settings)
        {
            var assets = Directory.CreateDirectory(Path.Combine(install, "assets", "Fonts")).Parent.FullName;
            var from = Environment.GetEnvironmentVariable("WELRITO_ANDROID_ASSETS") ?? Path.Combine(AppContext.BaseDirectory, "Assets");
            File.WriteAllText(Path.Combine(assets, "AppSettings.json"), settings(File.ReadAllText(Path.Combine(from, "AppSettings.json"))));
            foreach (var font in Directory.GetFiles(Path.Combine(from, "Fonts")))
            {
                File.Copy(font, Path.Combine(assets, "Fonts", Path.GetFileName(font)));
            }

            return assets;
        }

        /// <summary>A guest's install through onboarding: the next start opens the tab page.</summary>
        internal static void SignedInInstall(string install, BackendFixture backend, string assets = null, string instrument = null)
        {
            using (var first = new HostRun(install, assets))
            {
                first.WaitFor("== InitialPage");
                first.Send("tap continue");
                first.WaitFor(screen => screen.StartsWith("== Onboarding"));
            }

            MarkOnboarded(install, backend, instrument);
        }

        /// <summary>A guest's install through onboarding started again, on the tab page's profile tab.</summary>
        internal static HostRun OnProfileTab(string install, BackendFixture backend)
        {
            SignedInInstall(install, backend);
            var app = new HostRun(install);
            app.WaitFor("== RootTabPage", 120_000);
            app.Send("tap Profile");
            app.WaitFor("[fa-cog]");
            return app;
        }

        /// <summary>Makes the install that of a user who went through onboarding: an instrument chosen, the
        /// last onboarding page seen (keys under the install's prefix).</summary>
        internal static void MarkOnboarded(string install, BackendFixture backend, string instrument = null)
        {
            var preferences = Path.Combine(install, "data", "preferences.json");
            var text = File.ReadAllText(preferences);
            var prefix = Regex.Match(text, "\"([0-9a-f-]{36})-FirstTimeAppOpenedKey\"").Groups[1].Value;
            instrument ??= Regex.Match(File.ReadAllText(Path.Combine(backend.BackendDir, "data", "instruments.json")), "\"instruments\"[^{]*\\{[^}]*\"name\": *\"([^\"]+)\"").Groups[1].Value;
            File.WriteAllText(preferences, text.TrimEnd().TrimEnd('}') + $",\"{prefix}-CurrentInstrumentInternalNameKey\":\"{instrument}\",\"{prefix}-hasPreloadLearnPathPageAlreadySeen\":\"True\"}}");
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

        private static void Forward(TcpListener listener, int port)
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    var server = new TcpClient("127.0.0.1", port);
                    _ = client.GetStream().CopyToAsync(server.GetStream());
                    _ = server.GetStream().CopyToAsync(client.GetStream());
                }
            }
            catch (SocketException)
            {
                // stopped
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The host started as the README starts it, its install kept in one folder.</summary>
        internal sealed class HostRun : IDisposable
        {
            private readonly Process _process;
            private readonly StringBuilder _output = new StringBuilder();

            /// <param name="launch">the launch intent, as the host's arguments (link, notification, shortcut)</param>
            /// <param name="locale">the device's language (e.g. de_DE.UTF-8)</param>
            public HostRun(string install, string assets = null, string launch = null, string microphoneWav = null, string locale = null)
            {
                var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Welrito.Host.dll") + (launch == null ? "" : " " + launch))
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    Environment =
                    {
                        ["WELRITO_ANDROID_DATA"] = Path.Combine(install, "data"),
                        ["XDG_DATA_HOME"] = Path.Combine(install, "local"),
                        ["WELRITO_SCREEN_DIR"] = Path.Combine(install, "screen"),
                    },
                };
                if (assets != null)
                {
                    start.Environment["WELRITO_ANDROID_ASSETS"] = assets;
                }

                if (locale != null)
                {
                    start.Environment["LC_ALL"] = start.Environment["LANG"] = locale;
                }

                if (microphoneWav != null)
                {
                    start.Environment["WELRITO_MICROPHONE_WAV"] = microphoneWav;
                }

                _process = Process.Start(start);
                _process.OutputDataReceived += (sender, e) =>
                {
                    lock (_output)
                    {
                        _output.AppendLine(e.Data);
                    }
                };
                _process.BeginOutputReadLine();
            }

            public void Send(string command) => _process.StandardInput.WriteLine(command);

            /// <summary>Whether the program printed the text at any time (e.g. a "-> " line of what the app asked of the phone).</summary>
            public bool Printed(string text)
            {
                lock (_output)
                {
                    return _output.ToString().Contains(text);
                }
            }

            public string WaitFor(string text, int maxMs = 60_000) => WaitFor(screen => screen.Contains(text), maxMs);

            /// <summary>Waits until the last screen printed matches, and returns it.</summary>
            public string WaitFor(Func<string, bool> shown, int maxMs = 60_000)
            {
                var watch = Stopwatch.StartNew();
                string screen;
                do
                {
                    // Asks for the screen again now and then (each command prints it).
                    if (watch.ElapsedMilliseconds % 2000 < 500)
                    {
                        Send("wait 100");
                    }

                    Thread.Sleep(500);
                    lock (_output)
                    {
                        var all = _output.ToString();
                        var last = all.LastIndexOf("== ", StringComparison.Ordinal);
                        screen = last < 0 ? all : all.Substring(last);
                    }
                }
                while (!shown(screen) && watch.ElapsedMilliseconds < maxMs && !_process.HasExited);

                Assert.True(shown(screen), $"not shown; the last screen:\n{screen}");
                return screen;
            }

            public void Dispose()
            {
                if (!_process.HasExited)
                {
                    Send("quit");
                    if (!_process.WaitForExit(10_000))
                    {
                        _process.Kill();
                    }
                }

                _process.Dispose();
            }
        }
    }
}
