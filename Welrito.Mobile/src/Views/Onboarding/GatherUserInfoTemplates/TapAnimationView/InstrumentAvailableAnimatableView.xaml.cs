/*
 * A tappable card that shows a title and subtitle and plays a colour flash when tapped. Its
 * bindable properties copy non-empty strings straight into the labels. AnimateTapAsync blends the
 * card and label colours over 250 ms, completes its task once that animation ends, then restores
 * fixed colours 250 ms later.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstrumentAvailableAnimatableView : FrameAnimateableViewBase
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(InstrumentAvailableAnimatableView), default(string),
                    propertyChanged: TitlePropertyChanged);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        private static void TitlePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Null or empty values are ignored, so the label keeps its previous text instead of
            // being cleared.
            if (!String.IsNullOrEmpty(newvalue?.ToString()))
            {
                ((InstrumentAvailableAnimatableView)bindable).TitleLabel.Text = newvalue.ToString();
            }
        }

        public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(InstrumentAvailableAnimatableView), default(string),
                    propertyChanged: SubTitlePropertyChanged);

        public string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set { SetValue(SubTitleProperty, value); }
        }

        private static void SubTitlePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Same rule as Title: an empty or null subtitle leaves the current text in place.
            if (!String.IsNullOrEmpty(newvalue?.ToString()))
            {
                ((InstrumentAvailableAnimatableView)bindable).SubTitleLabel.Text = newvalue.ToString();
            }
        }

        public InstrumentAvailableAnimatableView()
        {
            InitializeComponent();
        }

        public override Task<bool> AnimateTapAsync()
        {
            var tapAnimation = new Animation();
            var frameStartColor = this.BackgroundColor;
            // The start colour is captured once, so each frame blends from it toward violet by
            // progress v (0 to 1).
            var backGroundAnimation = new Animation(v => this.BackgroundColor = ColorHelper.InterpolateTo(frameStartColor, ColorLoader.ColorViolet.FormsColor, v));
            var labelStartColor = this.TitleLabel.TextColor;
            // Both labels get one blended colour that starts from the title's colour, so the
            // subtitle jumps to it on the first frame.
            var labelAnimation = new Animation(v => this.SubTitleLabel.TextColor = this.TitleLabel.TextColor = ColorHelper.InterpolateTo(labelStartColor, ColorLoader.ColorWhisper.FormsColor, v));
            // Both children span 0 to 1, so they run together over the whole animation.
            tapAnimation.Add(0, 1, backGroundAnimation);
            tapAnimation.Add(0, 1, labelAnimation);
            var tcs = new TaskCompletionSource<bool>();
            // The task completes with Xamarin's cancelled flag before the delay, so awaiting
            // callers resume at once while the reset runs 250 ms later.
            tapAnimation.Commit(TitleLabel, "Animation", 16, 250, null, new Action<double, bool>(async (d, b) => { tcs.TrySetResult(b); await Task.Delay(250); ResetItemSelection(); }));

            return tcs.Task;
        }

        private void ResetItemSelection()
        {
            this.BackgroundColor = ColorLoader.ColorWhisper.FormsColor;
            this.TitleLabel.TextColor = ColorLoader.ColorMartinique.FormsColor;
            this.SubTitleLabel.TextColor = ColorLoader.ColorGray.FormsColor;
        }
    }
}
