using System;
using System.IO;
using System.Threading;
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Host;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests
{
    /// <summary>
    /// The one app of this test process, started as the host starts it (a fresh install, signed in as
    /// a guest with the violin chosen), for the job tests of the "In-process app" collection; they
    /// open their pages by the names the app's callers navigate to.
    /// </summary>
    public static class InProcessApp
    {
        // The server stand-in's violin and its group (stubs/Welrito.Backend/data/instruments.json).
        private static readonly Guid Violin = new Guid("20000000-0000-0000-0000-000000000001"), ViolinGroup = new Guid("10000000-0000-0000-0000-000000000001");

        private static readonly Lazy<AppScreen> App = new Lazy<AppScreen>(Start);

        public static AppScreen Screen => App.Value;

        public static string Open(string page, string expected, INavigationParameters parameters = null)
        {
            _ = App.Value;
            // Each test opens its page afresh, over no popup an earlier test left.
            MainThreadDispatcher.Invoke(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false));
            System.Threading.Tasks.Task<INavigationResult> navigation = null;
            MainThreadDispatcher.Invoke(() => navigation = new PageNavigationService(Mobile.App.ResolvePrismService<IContainerExtension>())
                .NavigateAsync(page, parameters ?? new NavigationParameters()));
            var result = navigation.GetAwaiter().GetResult();
            Assert.True(result.Success, result.Exception?.ToString());
            return WaitFor(expected);
        }

        public static string WaitFor(string text, int timeoutMs = 60_000, bool shownOrGone = true) => WaitFor(App.Value, text, timeoutMs, shownOrGone);

        /// <summary>The app's error log from now on (message and exception), e.g. of a sound that did not load.</summary>
        public static NLog.Targets.MemoryTarget Errors()
        {
            var errors = new NLog.Targets.MemoryTarget { Layout = "${message} ${exception}" };
            NLog.LogManager.Configuration ??= new NLog.Config.LoggingConfiguration();
            NLog.LogManager.Configuration.AddRule(NLog.LogLevel.Error, NLog.LogLevel.Fatal, errors);
            NLog.LogManager.ReconfigExistingLoggers();
            return errors;
        }

        private static string WaitFor(AppScreen screen, string text, int timeoutMs = 60_000, bool shownOrGone = true)
        {
            // The special offer an unpaid user gets over the tab page a few seconds after it shows is closed, as a user would.
            var shown = screen.WaitFor(s =>
            {
                if (s.StartsWith("== OfferSubscriptionPopupPage") && !text.Contains("Offer"))
                {
                    screen.Back();
                    return false;
                }

                return s.Length > 0 && s.Contains(text, StringComparison.OrdinalIgnoreCase) == shownOrGone;
            }, timeoutMs);
            Assert.True(shown.Contains(text, StringComparison.OrdinalIgnoreCase) == shownOrGone, shown);
            return shown;
        }

        private static AppScreen Start()
        {
            var install = Path.Combine(Path.GetTempPath(), "welrito-app-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("WELRITO_ANDROID_DATA", Path.Combine(install, "data"));
            var screen = new AppScreen(Path.Combine(install, "screen"));
            screen.Start();
            WaitFor(screen, "== InitialPage");
            screen.Tap("continue");
            // Signed in once the guest identity is stored, whichever onboarding page follows.
            var identity = Path.Combine(install, "data", "secure_storage.json");
            for (var clock = System.Diagnostics.Stopwatch.StartNew(); !(File.Exists(identity) && File.ReadAllText(identity).Contains("anonymous|")); Thread.Sleep(200))
            {
                Assert.True(clock.ElapsedMilliseconds < 60_000, "no guest sign-in");
            }

            // The first onboarding page is on screen, so no navigation of the start lands over a test's page.
            WaitFor(screen, "== Onboarding");

            MainThreadDispatcher.Invoke(() => Mobile.App.ResolvePrismService<ICurrentInstrumentHelper>()
                .PersistAsync(new InstrumentModel { Id = Violin, InternalName = "violin", Name = "Violin", InstrumentGroupInternalName = "Violin", InstrumentGroupId = ViolinGroup })
                .GetAwaiter().GetResult());
            // The user has allowed the microphone (the first play's permission prompt is tested on a fresh install).
            Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Microphone>().GetAwaiter().GetResult();
            return screen;
        }
    }
}
