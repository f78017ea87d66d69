/*
 * Draws a rounded gradient bar that grows to a fraction of the control's width, with three star
 * icons placed at fractional positions along it. Nothing is shown until the fill fraction and all
 * three star positions are set and the control has a positive size. At that point Draw sizes and
 * places the stars, and starts the bar animation itself only when DoAnimationCommand is null.
 * While the animated bar widens, its SizeChanged handler recolours the gradient end and turns each
 * star it reaches gold with a short pulse. When the animation ends, each star is set to gold or
 * outlined by comparing the fill fraction with the star's position.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.CustomContentView;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.HighScoreBarChart
{
    /// <summary>
    /// A bar-chart view that represents the highScore and displays it with (not so beautiful) stars.
    /// It has automatically a <see cref="DoAnimationCommand" /> to trigger the bar chart animation.
    /// </summary>
    public class HighScoreBarChart : ContentView, IHasSkia
    {
        public static readonly BindableProperty IsShowingStarProperty =
            BindableProperty.Create(nameof(IsShowingStar),
                                    typeof(bool),
                                    typeof(HighScoreBarChart),
                                    defaultValue: true,
                                    defaultBindingMode: BindingMode.OneWay,
                                    propertyChanged: IsShowingStarChanged);

        public bool IsShowingStar
        {
            get => (bool)GetValue(IsShowingStarProperty);
            set => SetValue(IsShowingStarProperty, value);
        }

        /// <summary>
        /// OneWayToSource: the control creates this command in its constructor and pushes it to the
        /// bound source, which can execute it to run the bar animation again from zero.
        /// </summary>
        public static readonly BindableProperty DoAnimationCommandProperty =
            BindableProperty.Create(nameof(DoAnimationCommand),
                                    typeof(AsyncCommand),
                                    typeof(HighScoreBarChart),
                                    defaultBindingMode: BindingMode.OneWayToSource);

        public AsyncCommand DoAnimationCommand
        {
            get => (AsyncCommand)GetValue(DoAnimationCommandProperty);
            set => SetValue(DoAnimationCommandProperty, value);
        }

        /// <summary>
        /// Fraction of the control's width at which star 1's right edge is placed. While it is null
        /// the chart stays hidden and is not drawn.
        /// </summary>
        public static readonly BindableProperty RelativeStar1PositionProperty =
            BindableProperty.Create(nameof(RelativeStar1Position),
                                    typeof(double?),
                                    typeof(HighScoreBarChart),
                                    defaultBindingMode: BindingMode.OneWay,
                                    defaultValue: default,
                                    propertyChanged: RelativeStar1PositionPropertyChanged);

        public double? RelativeStar1Position
        {
            get => (double?)GetValue(RelativeStar1PositionProperty);
            set => SetValue(RelativeStar1PositionProperty, value);
        }

        public static readonly BindableProperty RelativeStar2PositionProperty =
            BindableProperty.Create(nameof(RelativeStar2Position),
                                    typeof(double?),
                                    typeof(HighScoreBarChart),
                                    defaultBindingMode: BindingMode.OneWay,
                                    defaultValue: default,
                                    propertyChanged: RelativeStar2PositionPropertyChanged);

        public double? RelativeStar2Position
        {
            get => (double?)GetValue(RelativeStar2PositionProperty);
            set => SetValue(RelativeStar2PositionProperty, value);
        }

        public static readonly BindableProperty RelativeStar3PositionProperty =
            BindableProperty.Create(nameof(RelativeStar3Position),
                                    typeof(double?),
                                    typeof(HighScoreBarChart),
                                    defaultBindingMode: BindingMode.OneWay,
                                    defaultValue: default,
                                    propertyChanged: RelativeStar3PositionPropertyChanged);

        public double? RelativeStar3Position
        {
            get => (double?)GetValue(RelativeStar3PositionProperty);
            set => SetValue(RelativeStar3PositionProperty, value);
        }

        /// <summary>
        /// Fraction of the control's width the bar grows to; for example, 0.6 on a 300-wide chart
        /// animates to 180. Stars at or below this fraction end up gold.
        /// </summary>
        public static readonly BindableProperty RelativeHighScoreFillProperty =
            BindableProperty.Create(nameof(RelativeHighScoreFill),
                                    typeof(double?),
                                    typeof(HighScoreBarChart),
                                    defaultBindingMode: BindingMode.OneWay,
                                    defaultValue: default,
                                    propertyChanged: RelativeHighScoreFillPropertyChanged);

        public double? RelativeHighScoreFill
        {
            get => (double?)GetValue(RelativeHighScoreFillProperty);
            set => SetValue(RelativeHighScoreFillProperty, value);
        }

        /// <summary>
        /// OnSizeAllocated ignores size changes smaller than this in both dimensions, so tiny
        /// layout changes don't reposition the stars or reset their animation flags.
        /// </summary>
        private const double MinSizeChanged = 0.1;
        /// <summary>
        /// Star edge length as a fraction of the bar height.
        /// </summary>
        private const double RelativeStarSize = 0.7;
        private readonly Color _barStartColor = ColorLoader.ColorPurple.FormsColor;
        private readonly Color _barEndColor = ColorLoader.ColorViolet.FormsColor;
        private readonly GradientContentView _gradientContentView;
        private readonly ImageSource _notFilledStarImageSource;
        private readonly ImageSource _goldStarImageSource;
        private readonly List<StarInfo> _starInfos;

        /// <summary>
        /// Size at the last redraw triggered by OnSizeAllocated, used to detect real size changes.
        /// </summary>
        private double _prevWidth;
        private double _prevHeight;

        public HighScoreBarChart()
        {
            // Stays invisible until Draw finds every value set and a positive size.
            Opacity = 0;

            var frame = new Frame { HasShadow = false, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 5, CornerRadius = 15 };
            var absoluteLayout = new AbsoluteLayout();
            var starGlyph = Prism.PrismApplicationBase.Current.Resources.GetResource<string>("fa-star");
            _goldStarImageSource = new FontImageSource
            {
                FontFamily = Prism.PrismApplicationBase.Current.Resources.GetPlatformFontName("FontAwesomeSolid"),
                Glyph = starGlyph,
                Size = 10,
                Color = ColorLoader.ColorCorn.FormsColor,
            };

            _notFilledStarImageSource = new FontImageSource
            {
                FontFamily = Prism.PrismApplicationBase.Current.Resources.GetPlatformFontName("FontAwesomeRegular"),
                Glyph = starGlyph,
                Size = 10,
                Color = ColorLoader.ColorCorn.FormsColor,
            };

            _gradientContentView = new GradientContentView
            {
                StartColor = _barStartColor,
                EndColor = _barEndColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                DrawSemiCircleCorner = true,
            };

            var star1 = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Source = _notFilledStarImageSource };
            var star2 = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Source = _notFilledStarImageSource };
            var star3 = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Source = _notFilledStarImageSource };
            _starInfos = new List<StarInfo>
            {
                new StarInfo(star1),
                new StarInfo(star2),
                new StarInfo(star3),
            };

            // A width of -1 auto-sizes, so the bar's width follows the WidthRequest that the
            // animation drives; a height of 1 with the proportional height flag fills the layout's
            // full height.
            AbsoluteLayout.SetLayoutBounds(_gradientContentView, new Rectangle(0, 0, -1, 1));
            AbsoluteLayout.SetLayoutFlags(_gradientContentView, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutFlags(_gradientContentView, AbsoluteLayoutFlags.HeightProportional);
            absoluteLayout.Children.Add(_gradientContentView);
            // IsShowingStar still holds its default of true here, so the stars are added; later
            // changes only toggle their visibility in IsShowingStarChanged.
            if (IsShowingStar)
            {
                foreach (var starInfo in _starInfos)
                {
                    // No flags: the bounds are absolute values computed in SetInfosForStarControl.
                    AbsoluteLayout.SetLayoutFlags(starInfo.StarView, AbsoluteLayoutFlags.None);
                    absoluteLayout.Children.Add(starInfo.StarView);
                }
            }

            // Each width change during the animation recolours the bar and may pop stars the bar
            // has reached.
            _gradientContentView.SizeChanged += GradientContentViewOnSizeChanged;
            frame.Content = absoluteLayout;
            Content = frame;
            // The lambda reads Width when the command runs, not when it is created.
            DoAnimationCommand = new AsyncCommand(() => AnimateBarAsync(Width));
        }

        /// <summary>
        /// Both IHasSkia members forward to the gradient bar, which does the actual drawing.
        /// </summary>
        public void InvalidateSurface()
        {
            _gradientContentView.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            _gradientContentView.SkiaComponentRegistered();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (!IsInitialized())
            {
                return;
            }

            // Ignores non-positive sizes and changes under MinSizeChanged in both dimensions; for
            // example, 300 to 300.05 wide with an unchanged height does nothing.
            if (height <= 0
             || width <= 0
             || (Math.Abs(width - _prevWidth) < MinSizeChanged && Math.Abs(height - _prevHeight) < MinSizeChanged))
            {
                return;
            }

            _prevWidth = width;
            _prevHeight = height;
            Draw();
        }

        /// <summary>
        /// True only when the fill and all three star positions are non-null and the control has a
        /// positive size.
        /// </summary>
        private bool IsInitialized() => RelativeStar1Position.HasValue
                                     && RelativeStar2Position.HasValue
                                     && RelativeStar3Position.HasValue
                                     && RelativeHighScoreFill.HasValue
                                     && Width > 0
                                     && Height > 0;

        private void Draw()
        {
            if (!IsInitialized())
            {
                return;
            }

            Opacity = 1;
            // With the constructor's command in place, the bar grows only when that command is
            // executed, not on every Draw.
            if (DoAnimationCommand == null)
            {
                AnimateBarAsync(Width);
            }

            // Stars are sized from the inner layout's height, which excludes the frame's 5-unit
            // padding; Height is the fallback.
            var barHeight = Height;
            if (Content is Frame frame)
            {
                barHeight = frame.Content.Height;
            }

            // Star positions use the full control width, the same base the bar animation
            // multiplies by the fill.
            var widthForGradientContent = Width;
            SetStarInfos(barHeight, widthForGradientContent);
        }

        private Task AnimateBarAsync(double width)
        {
            var tcs = new TaskCompletionSource<bool>();
            // Animates WidthRequest from 0 to width times fill; for example, 300 × 0.6 ends at
            // 180. RelativeHighScoreFill must be set before this runs.
            var barAnimation = new Animation(v => _gradientContentView.WidthRequest = v, 0, width * RelativeHighScoreFill.Value);
            // Stops any bar animation still running under this name before the new one starts.
            this.AbortAnimation("BarAnimation");
            // Runs at a 16 ms frame interval for 2000 ms with a cubic ease-out. On finish it
            // settles the stars and completes the task with the callback's flag; TrySetResult does
            // not throw if the task is already completed.
            barAnimation.Commit(this, "BarAnimation", 16, 2000, Easing.CubicOut, (d, b) =>
            {
                FinishedBarAnimation();
                tcs.TrySetResult(b);
            });
            return tcs.Task;
        }

        private void FinishedBarAnimation()
        {
            // Image sources are changed on the main thread.
            MainThread.InvokeOnMainThreadAsync(() =>
            {
                foreach (var starInfo in _starInfos)
                {
                    // The final state compares fractions, not pixels: with a fill of 0.6, a star
                    // at 0.6 turns gold and one at 0.8 stays outlined. A null fill makes the
                    // comparison false.
                    starInfo.StarView.Source = RelativeHighScoreFill >= starInfo.RelativeStarPosition
                        ? _goldStarImageSource
                        : _notFilledStarImageSource;
                }
            });
        }

        private void GradientContentViewOnSizeChanged(object sender, EventArgs e)
        {
            // Blends the gradient end colour by the share of the chart the bar now covers; a
            // 150-wide bar on a 300-wide chart gives 0.5.
            _gradientContentView.EndColor = _barStartColor.InterpolateTo(_barEndColor, _gradientContentView.Width / Width);
            _gradientContentView.InvalidateSurface();
            CheckStarAnimation();
        }

        private void CheckStarAnimation()
        {
            var widthBar = _gradientContentView.Width;
            foreach (var starInfo in _starInfos)
            {
                // Skips stars not yet positioned (still 0), stars already popped, and stars beyond
                // the bar's right end; for example, a bar 180 wide pops a star at 150 but not one
                // at 240.
                if (starInfo.HorizontalStarPosition <= 0
                 || starInfo.HasBeenAnimated
                 || starInfo.HorizontalStarPosition > widthBar)
                {
                    continue;
                }

                starInfo.HasBeenAnimated = true;
                starInfo.StarView.Source = _goldStarImageSource;
                AnimateStar(starInfo.StarView);
            }
        }

        private void AnimateStar(VisualElement star)
        {
            var starAnimation = new Animation();
            var animateUpScale = new Animation(v => star.Scale = v, 1, 1.5);
            var animateDownScale = new Animation(v => star.Scale = v, 1.5, 1);
            starAnimation.Add(0, 0.5, animateUpScale);
            starAnimation.Add(0.5, 1, animateDownScale);
            // A unique name per run keeps pulses on several stars from cancelling each other. The
            // scale goes from 1 to 1.5 in the first half of the 500 ms and back to 1 in the second
            // half.
            starAnimation.Commit(this, Guid.NewGuid().ToString(), 16, 500);
        }

        private void SetStarInfos(in double height, in double width)
        {
            foreach (var starInfo in _starInfos)
            {
                SetInfosForStarControl(starInfo, in height, in width);
            }
        }

        private void SetInfosForStarControl(StarInfo starInfo, in double height, in double width)
        {
            // Reset so that the next bar growth pops this star again.
            starInfo.HasBeenAnimated = false;
            var starSize = height * RelativeStarSize;
            var starControl = starInfo.StarView;
            starControl.HeightRequest = starControl.WidthRequest = starSize;
            // starYPositon holds the star size, so subtracting it puts the star's right edge at
            // the relative position. For example, height 40, width 300 and position 0.5 give size
            // 28, left 122 and top 6.
            var starYPositon = starSize;
            var starXPositon = width * starInfo.RelativeStarPosition;
            var yCoordinate = (height - starSize) / 2;
            starInfo.HorizontalStarPosition = starXPositon;
            AbsoluteLayout.SetLayoutBounds(starControl, new Rectangle(starXPositon - starYPositon, yCoordinate, -1, -1));
        }

        private static void RelativeHighScoreFillPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is HighScoreBarChart highScoreBarChart && newValue != null)
            {
                highScoreBarChart.Draw();
            }
        }

        private static void RelativeStar1PositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RelativeStarPropertyChanged(bindable, 0, newValue);
        }

        private static void RelativeStar2PositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RelativeStarPropertyChanged(bindable, 1, newValue);
        }

        private static void RelativeStar3PositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RelativeStarPropertyChanged(bindable, 2, newValue);
        }

        /// <summary>
        /// i selects the matching StarInfo (0 to 2). A null value changes nothing here, but the
        /// null bindable keeps IsInitialized false.
        /// </summary>
        private static void RelativeStarPropertyChanged(BindableObject bindable, int i, object newValue)
        {
            if (bindable is HighScoreBarChart highScoreBarChart && newValue != null)
            {
                highScoreBarChart._starInfos[i].RelativeStarPosition = (double)newValue;
                highScoreBarChart.Draw();
            }
        }

        /// <summary>
        /// Only toggles visibility; the stars stay in the layout and are still positioned and
        /// animated.
        /// </summary>
        private static void IsShowingStarChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is HighScoreBarChart highScoreBarChart) || !(newvalue is bool showStar))
            {
                return;
            }

            foreach (var starInfo in highScoreBarChart._starInfos)
            {
                starInfo.StarView.IsVisible = showStar;
            }
        }
    }
}
