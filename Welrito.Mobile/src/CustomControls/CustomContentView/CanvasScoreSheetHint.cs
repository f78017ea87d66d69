/*
 * Chains a tap into steps: TappedCommand runs with a null parameter, the image fades to
 * transparent over 500 ms, CompletionFadeHintCommand runs, and opacity is then restored. Restoring
 * opacity means the same image shows fully again the next time it is made visible.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
    /// <summary>
    /// A hint image over the score sheet (repeat, part completed): a tap runs TappedCommand, then
    /// the hint fades out and CompletionFadeHintCommand runs.
    /// </summary>
    public class CanvasScoreSheetHint : Image
    {
        private const uint FadeDuration = 500;

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(CanvasScoreSheetHint));

        public static readonly BindableProperty CompletionFadeHintCommandProperty =
            BindableProperty.Create(nameof(CompletionFadeHintCommand), typeof(ICommand), typeof(CanvasScoreSheetHint));

        public CanvasScoreSheetHint()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (_, __) =>
            {
                TappedCommand?.Execute(null);
                // ConfigureAwait(true) keeps the rest of the handler on the UI thread, which it
                // needs because it runs a command and sets Opacity after the fade.
                await this.FadeTo(0.0, FadeDuration).ConfigureAwait(true);
                CompletionFadeHintCommand?.Execute(null);
                // Without this reset, the hint would stay invisible when it is shown again.
                Opacity = 1.0;
            };
            GestureRecognizers.Add(tap);
        }

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        public ICommand CompletionFadeHintCommand
        {
            get => (ICommand)GetValue(CompletionFadeHintCommandProperty);
            set => SetValue(CompletionFadeHintCommandProperty, value);
        }
    }
}
