/*
 * Plays a short tap-feedback animation on a frame tile, blending its background, label text and
 * glyph colors toward highlight colors over 250 ms. AnimateTapAsync returns a task that completes
 * when the animation ends. ResetItemSelection restores the idle colors 250 ms after that, without
 * holding up the caller.
 */
using System;
using System.Threading.Tasks;
using Welrito.Mobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstrumentGroupAnimatableView : FrameAnimateableViewBase
    {
        public InstrumentGroupAnimatableView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The task's result is the flag Xamarin.Forms passes to the finished callback, which
        /// reports whether the animation was cancelled.
        /// </summary>
        public override Task<bool> AnimateTapAsync()
        {
            var colorWhisper = ColorLoader.ColorWhisper.FormsColor;
            var colorVioletLight = ColorLoader.ColorVioletLight.FormsColor;
            var animation = new Animation();

            // Start colors are captured once so every frame blends between fixed endpoints instead
            // of compounding from already-changed values.
            var frameStartColor = BackgroundColor;
            var frameChange = new Animation(v => BackgroundColor = Mobile.Helper.ColorHelper.InterpolateTo(frameStartColor, ColorLoader.ColorViolet.FormsColor, v));

            var labelStartColor = InstrumentNameLabel.TextColor;
            var labelTextColorChange = new Animation(v =>
            {
                InstrumentNameLabel.TextColor = Mobile.Helper.ColorHelper.InterpolateTo(labelStartColor, colorWhisper, v);
            });

            var glyphColorChange = new Animation(v =>
            {
                // The glyph starts from the fixed idle color set by ResetItemSelection, not from
                // its current color.
                GlyphImageSource.Color = Mobile.Helper.ColorHelper.InterpolateTo(colorVioletLight, colorWhisper, v);
            });

            animation.Add(0, 1, frameChange);
            animation.Add(0, 1, glyphColorChange);
            animation.Add(0, 1, labelTextColorChange);

            var tcs = new TaskCompletionSource<bool>();

            animation.Commit(this, "Animation", easing: null, length: 250, finished: async (d, b) =>
            {
                // The result is set before the delay, so awaiting callers resume without waiting
                // for the reset.
                tcs.TrySetResult(b);
                await Task.Delay(250);
                ResetItemSelection();
            });

            return tcs.Task;
        }

        private void ResetItemSelection()
        {
            BackgroundColor = ColorLoader.ColorWhisper.FormsColor;
            InstrumentNameLabel.TextColor = ColorLoader.ColorMartinique.FormsColor;
            GlyphImageSource.Color = ColorLoader.ColorVioletLight.FormsColor;
        }
    }
}
