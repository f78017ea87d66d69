using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Host;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.PlaySettings
{
    /// <summary>
    /// J17 through the program's own start (in this process, as the host runs it) against the
    /// server stand-in, the microphone fed from generated WAV files.
    /// </summary>
    [Collection("In-process app")]
    public class TunerAndCalibrationTests
    {
                [Fact]
        public void ViolinTunerShowsTheAStringInTuneAt440HzAndTooHighAt452Hz()
        {
            Microphone(440);
            InProcessApp.Open("/NavigationPage/ViolinTunerPage", "== ViolinTunerPage");
            TapNote("A");
            InProcessApp.WaitFor("In tune", 30_000);
            InProcessApp.Screen.Back();

            Microphone(452);
            InProcessApp.Open("/NavigationPage/ViolinTunerPage", "== ViolinTunerPage");
            TapNote("A");
            InProcessApp.WaitFor("too high", 30_000);
            InProcessApp.Screen.Back();
        }

        /// <summary>
        /// The violin tuner's string buttons show their note as an icon glyph, so the button is
        /// found by its note and pressed as a tap would.
        /// </summary>
        private static void TapNote(string note)
        {
            MainThreadDispatcher.Invoke(() =>
            {
                var main = Xamarin.Forms.Application.Current.MainPage;
                var page = main.Navigation.ModalStack.LastOrDefault() ?? main.Navigation.NavigationStack.LastOrDefault() ?? main;
                // The host does not lay pages out; the tuner draws only once it has a size, as on a phone screen.
                page.Layout(new Xamarin.Forms.Rectangle(0, 0, 400, 800));
                var button = Descendants(page).OfType<Mobile.CustomControls.Buttons.WithConfig.CustomButton>()
                    .First(b => (b.CommandParameter as Mobile.CustomControls.Tuner.ViolinTunerConfig)?.NoteName == note && b.IsEnabled);
                button.Command.Execute(button.CommandParameter);
            });
        }

        private static IEnumerable<Xamarin.Forms.Element> Descendants(Xamarin.Forms.Element element)
        {
            yield return element;
            foreach (var child in ((Xamarin.Forms.IElementController) element).LogicalChildren)
            {
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        private static void Microphone(double hz)
        {
            var path = Path.Combine(Path.GetTempPath(), $"welrito-tone-{hz}.wav");
            const int rate = 44100;
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                var samples = rate * 20;
                writer.Write("RIFF"u8.ToArray()); writer.Write(36 + samples * 2); writer.Write("WAVEfmt "u8.ToArray());
                writer.Write(16); writer.Write((short) 1); writer.Write((short) 1); writer.Write(rate); writer.Write(rate * 2);
                writer.Write((short) 2); writer.Write((short) 16); writer.Write("data"u8.ToArray()); writer.Write(samples * 2);
                for (var i = 0; i < samples; i++)
                {
                    writer.Write((short) (hz > 0 ? 12000 * Math.Sin(2 * Math.PI * hz * i / rate) : 0));
                }
            }

            Environment.SetEnvironmentVariable("WELRITO_MICROPHONE_WAV", path);
        }
    }
}
