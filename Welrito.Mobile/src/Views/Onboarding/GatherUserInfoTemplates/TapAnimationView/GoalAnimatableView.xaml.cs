/*
 * Animates a tappable goal card whose title, subtitle and image are set through bindable
 * properties. Each property's change callback copies the new value straight into the matching
 * element declared in XAML. AnimateTapAsync blends the card's background toward a lighter violet
 * and both labels' text toward white over 250 ms. It completes its returned task when that blend
 * finishes, then after another 250 ms ResetItemSelection snaps the colors to fixed values.
 */
using System;
using System.Threading.Tasks;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoalAnimatableView : FrameAnimateableViewBase
    {
        private const double BoxViewTransformedOpacity = 0.7;

        /// <summary>
        /// The new modifier hides the inherited member of the same name, so code referring to this
        /// type's TitleProperty gets this one, whose change callback drives TitleLabel.
        /// </summary>
        public new static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                "Title",
                typeof(string),
                typeof(GoalAnimatableView),
                default(string),
                BindingMode.OneWay, propertyChanged: TitlePropertyChanged
            );
        
        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        
        /// <summary>
        /// A null or empty new value returns early, so the label keeps its previous text rather
        /// than being cleared.
        /// </summary>
        private static void TitlePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (String.IsNullOrEmpty(newvalue?.ToString()))
            {
                return;
            }
            
            ((GoalAnimatableView)bindable).TitleLabel.Text = newvalue.ToString();
        }
        
        public static readonly BindableProperty SubTitleProperty =
            BindableProperty.Create(
                "SubTitle",
                typeof(string),
                typeof(GoalAnimatableView),
                default(string),
                BindingMode.OneWay, propertyChanged: SubTitlePropertyChanged
            );

        public string SubTitle
        {
            get => (string) GetValue(SubTitleProperty);
            set => SetValue(SubTitleProperty, value);
        }
        
        /// <summary>
        /// As with the title, clearing SubTitle to null or empty leaves the old subtitle showing.
        /// </summary>
        private static void SubTitlePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (String.IsNullOrEmpty(newvalue?.ToString()))
            {
                return;
            }

            ((GoalAnimatableView)bindable).SubTitleLabel.Text = newvalue.ToString();
        }
        
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(
                "ImageSource",
                typeof(ImageSource),
                typeof(GoalAnimatableView),
                default(ImageSource),
                BindingMode.OneWay, 
                propertyChanged: ImageSourcePropertyChanged
            );
        
        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        private static void ImageSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A value that is not an ImageSource, including null, is ignored and the current image
            // stays.
            if(!(newvalue is ImageSource imageSource))
            {
                return;
            }
            ((GoalAnimatableView)bindable).GoalImage.Source = imageSource;
        }

        public GoalAnimatableView()
        {
            InitializeComponent();
        }

        public override Task<Boolean> AnimateTapAsync()
        {
            // The start colors are read when the tap happens, so the blend begins from whatever is
            // currently shown.
            Color contentStackStartColor = ContentStack.BackgroundColor;
            
            var contentBackgroundAnimation = new Animation();
            var contentStackAnimation = new Animation(v =>
                {
                    // v runs from 0 to 1, so at v = 0.5 the background sits halfway between its
                    // start color and the lighter violet.
                    ContentStack.BackgroundColor = ColorHelper.InterpolateTo(contentStackStartColor,
                        ColorLoader.ColorVioletLighter.FormsColor, v);
                },
                0, 1);
            
            Color titleLabelStartColor = TitleLabel.TextColor;
            Color subTitleLabelStartColor = SubTitleLabel.TextColor;

            var titleBackgroundAnimation = new Animation(
            v =>
            {
                TitleLabel.TextColor = ColorHelper.InterpolateTo(titleLabelStartColor,
                    ColorLoader.ColorWhite.FormsColor, v);
                SubTitleLabel.TextColor = ColorHelper.InterpolateTo(subTitleLabelStartColor,
                    ColorLoader.ColorWhite.FormsColor, v);
            },
            0, 1);
            
            
            // Both child animations span the parent's full 0 to 1 range, so the background and
            // text colors change in step.
            contentBackgroundAnimation.Add(0, 1, contentStackAnimation);
            contentBackgroundAnimation.Add(0, 1, titleBackgroundAnimation);

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // The animation ticks every 16 ms for 250 ms; roughly fifteen frames.
            contentBackgroundAnimation.Commit(this, "Animation", 16, 250,
                finished: async (d, b) =>
                {
                    // The task completes before the delay, so an awaiting caller resumes as soon
                    // as the blend ends, not after the reset.
                    tcs.TrySetResult(b);
                    await Task.Delay(250);
                    ResetItemSelection();
                });
            
            return tcs.Task;
        }
        
        /// <summary>
        /// Restores fixed palette colors rather than the colors captured when the animation
        /// started.
        /// </summary>
        private void ResetItemSelection()
        {
            ContentStack.BackgroundColor = ColorLoader.ColorWhisper.FormsColor;
            TitleLabel.TextColor = SubTitleLabel.TextColor = ColorLoader.ColorViolentViolet.FormsColor;
        }
    }
}
