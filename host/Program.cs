using System;
using System.Threading;

namespace Welrito.Host
{
    /// <summary>
    /// Starts the app as Android would and reads touches from standard input:
    /// tap &lt;text&gt;, type &lt;n&gt; &lt;text&gt;, back, wait &lt;ms&gt;, quit. The screen is printed after each.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var screen = new AppScreen(Environment.GetEnvironmentVariable("WELRITO_SCREEN_DIR"));
            Android.Widget.Toast.ShowHandler = text => Console.WriteLine($"~~ toast: {text}");
            screen.Start();
            // The loading page stays until the start has routed (or asks something).
            screen.WaitFor(shown => !shown.StartsWith("== LoadingPage") || shown.Contains("\n!! "), 60000);
            Console.Write(screen.Settle());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 2);
                var rest = parts.Length > 1 ? parts[1] : string.Empty;
                switch (parts[0])
                {
                    case "quit":
                        Environment.Exit(0);
                        break;
                    case "tap":
                        Console.WriteLine(screen.Tap(rest) ? $"> tapped {rest}" : $"> nothing to tap: {rest}");
                        break;
                    case "type":
                        var typed = rest.Split(' ', 2);
                        var ok = int.TryParse(typed[0], out var n) && screen.Type(n, typed.Length > 1 ? typed[1] : string.Empty);
                        Console.WriteLine(ok ? $"> typed into {n}" : $"> no entry {typed[0]}");
                        break;
                    case "back":
                        screen.Back();
                        Console.WriteLine("> back");
                        break;
                    case "wait":
                        Thread.Sleep(int.TryParse(rest, out var ms) ? ms : 0);
                        break;
                    case "":
                        continue;
                    default:
                        Console.WriteLine("> commands: tap <text>, type <n> <text>, back, wait <ms>, quit");
                        continue;
                }

                Console.Write(screen.Settle());
            }
        }
    }
}
