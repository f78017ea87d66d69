/*
 * Drives the app from a console. Main starts an AppScreen, passing a launch intent built from the
 * arguments when there are any, waits for the loading page to give way, then reads one command per
 * line from standard input. Screen commands go to the AppScreen, while push, referrer and intent
 * commands are handed to the app's service, receiver or activity entry points the way Android
 * would deliver them. After each handled command it prints the settled screen, then any requests
 * the app made of the phone since the last report.
 */
using System;
using System.Linq;
using System.Threading;
using Android.Content;
using Welrito.Mobile.Droid;

namespace Welrito.Host
{
    /// <summary>
    /// Starts the app as Android would and reads touches from standard input:
    /// tap &lt;text&gt;, type &lt;n&gt; &lt;text&gt;, drag &lt;n&gt; &lt;dx&gt;, back, wait &lt;ms&gt;, quit. The screen is printed after each.
    /// Android's other part: home, resume, push token and message, the install referrer, and the intents a tapped notification,
    /// a link or a shortcut hands the activity (also as the program's arguments: the launch intent).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Environment.GetEnvironmentVariable returns null when WELRITO_SCREEN_DIR is unset,
            // and that null is passed on unchanged.
            var screen = new AppScreen(Environment.GetEnvironmentVariable("WELRITO_SCREEN_DIR"));
            // Toasts are printed as they happen, with a "~~" prefix, so they show up between
            // screens.
            Android.Widget.Toast.ShowHandler = text => Console.WriteLine($"~~ toast: {text}");
            // The first argument is the intent kind and the rest are joined with spaces:
            // "notification a=1 b=2" gives ToIntent("notification", "a=1 b=2"). An unknown kind
            // throws before the app starts.
            screen.Start(args.Length > 0 ? ToIntent(args[0], string.Join(" ", args.Skip(1))) : null);
            // The loading page stays until the start has routed (or asks something).
            screen.WaitFor(shown => !shown.StartsWith("== LoadingPage") || shown.Contains("\n!! "), 60000);
            Console.Write(screen.Settle());
            string line;
            // Counts how many entries of each list in asked have already been printed. Index 0 is
            // Recorded.All and index 1 is OpenedUriList.
            var reported = new int[2];
            while ((line = Console.ReadLine()) != null)
            {
                // The line is split only at its first space, so the argument keeps its own spaces:
                // "tap Sign in" gives "tap" and "Sign in".
                var parts = line.Trim().Split(' ', 2);
                var rest = parts.Length > 1 ? parts[1] : string.Empty;
                switch (parts[0])
                {
                    case "quit":
                        // Ends the process at once, without printing the screen again.
                        Environment.Exit(0);
                        break;
                    case "tap":
                        Console.WriteLine(screen.Tap(rest) ? $"> tapped {rest}" : $"> nothing to tap: {rest}");
                        break;
                    case "type":
                        var typed = rest.Split(' ', 2);
                        // If the number does not parse, Type is never called. "type 2 hello world"
                        // types "hello world" into entry 2, and "type 2" types the empty string.
                        var ok = int.TryParse(typed[0], out var n) && screen.Type(n, typed.Length > 1 ? typed[1] : string.Empty);
                        Console.WriteLine(ok ? $"> typed into {n}" : $"> no entry {typed[0]}");
                        break;
                    case "drag":
                        var drag = rest.Split(' ');
                        // Needs exactly two tokens. The offset is parsed with the invariant
                        // culture, so "-12.5" reads the same in any locale.
                        var dragged = drag.Length == 2 && int.TryParse(drag[0], out var slider) && double.TryParse(drag[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var dx) && screen.Drag(slider, dx);
                        Console.WriteLine(dragged ? $"> dragged {rest}" : $"> no slider {rest}");
                        break;
                    case "back":
                        screen.Back();
                        Console.WriteLine("> back");
                        break;
                    case "home":
                        screen.Background(true);
                        Console.WriteLine("> home");
                        break;
                    case "resume":
                        screen.Background(false);
                        Console.WriteLine("> resumed");
                        break;
                    case "token":
                        new TaltatraFirebaseMessagingService().DeliverNewToken(rest);
                        Console.WriteLine("> new push token");
                        break;
                    case "message":
                        // Each key may appear only once, because ToDictionary throws on a repeated
                        // key.
                        new TaltatraFirebaseMessagingService().DeliverMessage(Pairs(rest).ToDictionary(p => p.Key, p => p.Value));
                        Console.WriteLine("> push message");
                        break;
                    case "referrer":
                        new InstallReferrerBroadcastReceiver().OnReceive(Android.App.Application.Context,
                            new Intent("com.android.vending.INSTALL_REFERRER").PutExtra("referrer", rest));
                        Console.WriteLine("> install referrer");
                        break;
                    case "notification":
                    case "link":
                    case "shortcut":
                        // Goes to the running activity as a new intent, whereas a launch intent
                        // from the arguments goes to Start.
                        screen.NewIntent(ToIntent(parts[0], rest));
                        Console.WriteLine($"> {parts[0]} {rest}");
                        break;
                    case "wait":
                        // Text that is not a number waits 0 ms. Thread.Sleep throws for negative
                        // values other than -1, and -1 waits forever.
                        Thread.Sleep(int.TryParse(rest, out var ms) ? ms : 0);
                        break;
                    // A blank line skips the screen print, as does an unknown command below.
                    case "":
                        continue;
                    default:
                        Console.WriteLine("> commands: tap <text>, type <n> <text>, drag <n> <dx>, back, wait <ms>, home, resume, token <t>, message <k=v ...>, referrer <r>, notification <k=v ...>, link <url>, shortcut <id>, quit");
                        continue;
                }

                Console.Write(screen.Settle());
                // What the app asked of the phone meanwhile (browser, launcher, share sheet, e-mail, Device.OpenUri, ...).
                var asked = new[] { Xamarin.Essentials.Recorded.All, Xamarin.Forms.Forms.OpenedUriList.Select(uri => "Device.OpenUri " + uri).ToList() };
                for (var list = 0; list < asked.Length; list++)
                {
                    // Example: if Recorded.All holds 3 entries and reported[0] is 1, entries 1 and
                    // 2 are printed and reported[0] becomes 3.
                    for (; reported[list] < asked[list].Count; reported[list]++)
                    {
                        Console.WriteLine("-> " + asked[list][reported[list]]);
                    }
                }
            }
        }

        /// <summary>The intent Android hands the activity: a tapped notification (its data as extras, with
        /// Firebase's message id), a link (a view intent), or a home-screen shortcut.</summary>
        private static Intent ToIntent(string kind, string rest)
        {
            switch (kind)
            {
                case "notification":
                    // Each call gets a fresh random id, formatted as 32 hex digits without
                    // hyphens.
                    var intent = new Intent().PutExtra("google.message_id", Guid.NewGuid().ToString("N"));
                    foreach (var pair in Pairs(rest))
                    {
                        intent.PutExtra(pair.Key, pair.Value);
                    }

                    return intent;
                case "link":
                    return new Intent(Intent.ActionView, Android.Net.Uri.Parse(rest));
                case "shortcut":
                    // Xamarin.Essentials' app-action intent, with the shortcut id as its extra.
                    return new Intent(Xamarin.Essentials.Platform.Intent.ActionAppAction).PutExtra(Xamarin.Essentials.Platform.Intent.ExtraAppActionId, rest);
                default:
                    // Only launch arguments can reach this case, since the command loop passes
                    // just the three kinds above.
                    throw new ArgumentException("a launch intent is notification <k=v ...>, link <url> or shortcut <id>: " + kind);
            }
        }

        /// <summary>
        /// "a=1 b c=x=y" gives (a, 1), (b, "") and (c, x=y). Repeated spaces are dropped, and only
        /// the first '=' splits a pair.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> Pairs(string text) =>
            text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .Select(p => new System.Collections.Generic.KeyValuePair<string, string>(p[0], p.Length > 1 ? p[1] : string.Empty));
    }
}
