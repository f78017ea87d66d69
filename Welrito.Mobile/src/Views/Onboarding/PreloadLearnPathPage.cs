/*
 * Shows a full-screen waiting view: a looping Lottie animation above a localized message, centred
 * on a vertical purple-to-violet gradient. The constructor builds the whole view in code. It keeps
 * a typed reference to the outer ContentView so that later safe-area updates can pad it without
 * rebuilding anything.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Views.Base;
using SkiaSharp.Extended.UI.Controls;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding
{
    public class PreloadLearnPathPage : PrismPageBase
    {
        /// <summary>
        /// This is the same object as Content, held as a ContentView so that its Padding can be
        /// set.
        /// </summary>
        private readonly ContentView _contentView;

        public PreloadLearnPathPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            // With no control template, the page shows Content directly, so the gradient covers
            // the page from edge to edge.
            ControlTemplate = null;

            Content = new ContentView
            {
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 20,
                    Children =
                    {
                        new SKLottieView
                        {
                            // The animation is loaded from the named file, and the RepeatCount of
                            // -1 below makes it loop without end.
                            Source = new SKFileLottieImageSource
                            {
                                File = "DancingMusicNote.json"
                            },
                            IsAnimationEnabled = true,
                            HeightRequest = 200,
                            WidthRequest = 300,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            RepeatCount = -1
                        },
                        new Label
                        {
                            Text = ResxHelper.Localize("PreloadPageText"),
                            HorizontalTextAlignment = TextAlignment.Center,
                            Style = Application.Current.Resources.GetResource<Style>("FontStyleH2"),
                            TextColor = Color.White
                        }
                    }
                },
                Background = new LinearGradientBrush
                {
                    GradientStops =
                    {
                        new GradientStop
                        {
                            // The start and end points are relative to the view, so the gradient
                            // runs from top to bottom, with purple at the top edge blending to
                            // violet at the bottom.
                            Color = ColorLoader.ColorPurple.FormsColor,
                            Offset = 0.0f
                        },
                        new GradientStop
                        {
                            Color = ColorLoader.ColorViolet.FormsColor,
                            Offset = 1.0f
                        }
                    },
                    StartPoint = new Point(0.0, 0.0),
                    EndPoint = new Point(0.0, 1.0)
                }
            };

            // Content is typed as View, so this cast recovers the ContentView built just above.
            _contentView = (ContentView) Content;
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // The insets go on the view's inner padding rather than on the page, so the gradient
            // still fills behind notches and system bars while the animation and text stay clear
            // of them.
            _contentView.Padding = safeAreaInsets;
        }
    }
}
