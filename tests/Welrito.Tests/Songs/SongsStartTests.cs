using System;
using System.IO;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;

namespace Welrito.Tests.Songs
{
    /// <summary>
    /// The songs tab with its playlists, and favourites, through the program's start (the host) against the server stand-in, on a fresh
    /// install taken through guest sign-in and onboarding to the tab page: a user who has not paid.
    /// </summary>
    public class SongsStartTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-songs-" + Guid.NewGuid().ToString("N"));

        public SongsStartTests(BackendFixture backend)
        {
        }

        [Fact]
        public void TheSongsTabShowsThePlaylistsAndAFreeUsersSongLeadsToThePaywall()
        {
            using var app = SongsTab(true);
            Assert.Contains("First Steps", app.WaitFor("Classics"));
            var screen = Step(app, "tap Classics", "== PlaylistDetailsPage", "Ode to Joy");
            // The playlist's songs by name.
            Assert.True(screen.IndexOf("Jingle Bells", StringComparison.Ordinal) < screen.IndexOf("Ode to Joy", StringComparison.Ordinal), screen);
            Step(app, "tap Ode to Joy", "== SongDetailSheet", "[Unlock with Taltatra Premium]");
            Step(app, "tap Unlock with Taltatra Premium", "== SimpleSubscriptionPage");
        }

        [Fact]
        public void AFavouriteSongIsKeptAcrossStartsUntilRemoved()
        {
            using (var app = SongsTab(true))
            {
                Step(app, "tap fa-heart", "== FavoriteDetailsPage", "You didn't like any songs yet");
                // Back on the tab page, its second check brings the special offer (3 s later): closed before the sheet.
                Step(app, "back", "== OfferSubscriptionPopupPage");
                app.Send("back");
                Step(app, "tap Ode to Joy", "== SongDetailSheet", "Easy");
                Step(app, "tap fa-heart", "== SongDetailSheet");
                Step(app, "tap fa-times", "== RootTabPage");
                // A single song, from its track page's menu: no page lists these; the menu shows it kept.
                TrackMenu(app, "Add To Favorites");
                Step(app, "tap Add To Favorites", "== TrackDetailPage:");
                TrackMenu(app, "Remove To Favorites", false);
            }

            using (var app = SongsTab(false))
            {
                Assert.DoesNotContain("You didn't like any songs yet", Step(app, "tap fa-heart", "== FavoriteDetailsPage", "Ode to Joy"));
                Step(app, "tap Ode to Joy", "== SongDetailSheet", "Easy");
                Step(app, "tap fa-heart", "== SongDetailSheet");
                Step(app, "tap fa-times", "== FavoriteDetailsPage", "You didn't like any songs yet");
                app.Send("back");
                TrackMenu(app, "Remove To Favorites");
                Step(app, "tap Remove To Favorites", "== TrackDetailPage:");
                TrackMenu(app, "Add To Favorites", false);
            }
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

        /// <summary>The songs tab of the tab page, after onboarding on the first start.</summary>
        private StartTests.HostRun SongsTab(bool firstStart)
        {
            var app = new StartTests.HostRun(_install);
            app.WaitFor(screen => screen.StartsWith("== InitialPage") || screen.StartsWith("== RootTabPage"));
            if (firstStart)
            {
                StartTests.Onboard(app);
            }
            else
            {
                // A later start shows the subscription offer over the tab page.
                app.WaitFor("== OfferSubscriptionPopupPage");
                app.Send("back");
            }

            app.WaitFor(screen => screen.StartsWith("== RootTabPage") && screen.Contains("Explore Songs"));
            app.Send("tap Explore Songs");
            app.WaitFor("Classics");
            return app;
        }

        /// <summary>The menu of the track page of the free exam's first song (opened from the learn path tab).</summary>
        private static void TrackMenu(StartTests.HostRun app, string shown, bool open = true)
        {
            if (open)
            {
                Step(app, "tap My Learn Path", "== RootTabPage", "Exam: First Strokes");
                Step(app, "tap Exam: First Strokes", "== ExamDetailPage");
                Step(app, "tap Open Strings", "== TrackDetailPage");
            }

            Step(app, "tap ⋮", "== TrackDetailPagePopupMenu", shown);
        }

        /// <summary>Sends the command once the app has settled, and waits for the page and a text on it.</summary>
        private static string Step(StartTests.HostRun app, string command, string page, string text = "")
        {
            app.Send("wait 1500");
            app.Send(command);
            return app.WaitFor(screen => screen.StartsWith(page) && screen.Contains(text));
        }
    }
}
