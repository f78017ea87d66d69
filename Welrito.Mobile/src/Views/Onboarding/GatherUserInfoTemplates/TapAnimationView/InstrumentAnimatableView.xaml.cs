/*
 * Plays a tap highlight: frame background and title text fade together toward violet and white
 * over 250 ms, the returned task completes when that ends, and 250 ms later both colors snap back.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView
{
    public partial class InstrumentAnimatableView : FrameAnimateableViewBase
    {
        public InstrumentAnimatableView()
        {
            InitializeComponent();
        }

        public override Task<bool> AnimateTapAsync()
        {
            var parentAnimation = new Animation();

            // Captured once so every step interpolates from a fixed origin, not from the
            // already-changed color.
            var frameStartColor = BackgroundColor;
            var frameAnimation = new Animation(v => BackgroundColor = ColorHelper.InterpolateTo(frameStartColor, ColorLoader.ColorViolet.FormsColor, v));

            var titleLabelStartColor = TitleLabel.TextColor;
            var titleLabelAnimation = new Animation(v => { TitleLabel.TextColor = ColorHelper.InterpolateTo(titleLabelStartColor, ColorLoader.ColorWhite.FormsColor, v); });

            parentAnimation.Add(0.0, 1.0, frameAnimation);
            parentAnimation.Add(0.0, 1.0, titleLabelAnimation);

            var tcs = new TaskCompletionSource<bool>();

            // The callback's flag, which Xamarin sets when the animation was cancelled, becomes
            // the task result.
            parentAnimation.Commit(this, "Animation", 16, 250, null, async (d, b) =>
            {
                tcs.TrySetResult(b);

                // The task is already completed, so the caller resumes while the highlight stays
                // visible.
                await Task.Delay(250);
                ResetItemSelection();
            });

            return tcs.Task;
        }

        private void ResetItemSelection()
        {
            BackgroundColor = ColorLoader.ColorWhisper.FormsColor;
            TitleLabel.TextColor = ColorLoader.ColorMartinique.FormsColor;
        }
    }
}
