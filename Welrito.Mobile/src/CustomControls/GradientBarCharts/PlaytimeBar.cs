/*
 * Shows a vertical bar that fills upward from the bottom in proportion to Percentage, drawn as one
 * round-capped Line whose stroke is as wide as the control. Size changes and Percentage changes
 * both go through ClipWithPercentage. It clamps the value, then hides the line, shows a dot, or
 * animates the top end of the line upward. A CancellationTokenSource, replaced on each real
 * resize, aborts animations started at the old size.
 */
using System.Threading;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Welrito.Mobile.CustomControls.GradientBarCharts
{
    public class PlaytimeBar : Grid
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly Line _line;

        private const string AnimationName = "BarAnimation";

        /// <summary>
        /// Last allocated size, used to skip layout passes that do not change the size.
        /// </summary>
        private double _oldWidth;
        private double _oldHeight;
        
        private CancellationTokenSource _cancellationTokenSource;

        public static readonly BindableProperty PercentageProperty =
            BindableProperty.Create(
                propertyName: nameof(Percentage),
                returnType: typeof(float),
                declaringType: typeof(PlaytimeBar),
                defaultValue: (float)0,
                BindingMode.TwoWay,
                propertyChanged: OnPercentageChanged);

        private static void OnPercentageChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is PlaytimeBar playbackBarLine)
            {
                if (newvalue is float newPercentage)
                {
                    // Uses the current Width and Height. Before the first layout these are not
                    // positive, so ClipWithPercentage returns early and OnSizeAllocated applies
                    // the value later.
                    playbackBarLine.ClipWithPercentage(newPercentage, playbackBarLine.Width, playbackBarLine.Height);    
                }
            }
        }

        public float Percentage
        {
            get => (float)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        /// <summary>
        /// The default comes from the inherited BackgroundColorProperty; the line's stroke brush is
        /// set in OnColorChanged when this value changes.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(
                propertyName: nameof(Color),
                returnType: typeof(Color),
                declaringType: typeof(PlaytimeBar),
                defaultValue: BackgroundColorProperty.DefaultValue,
                BindingMode.TwoWay,
                propertyChanged: OnColorChanged);

        private static void OnColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is PlaytimeBar playbackBarLine)
            {
                if (newvalue is Color newColor)
                {
                    playbackBarLine._line.Stroke = new SolidColorBrush(newColor);
                }
            }
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public PlaytimeBar()
        {
            // Round caps extend half a stroke width beyond each endpoint, which ClipWithPercentage
            // accounts for when placing the endpoints.
            _line = new Line()
            {
                StrokeLineCap = PenLineCap.Round
            };

            Children.Add(_line);
            _cancellationTokenSource = new CancellationTokenSource();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
 
            // Non-positive sizes are still recorded, so a later real size counts as a change.
            if (width <= 0 || height <= 0)
            {
                _oldHeight = height;
                _oldWidth = width;
                return;
            }

            if (_oldHeight == height && _oldWidth == width)
            {
                return;
            }

            // Cancelling the old token runs the callbacks ClipWithPercentage registered on it,
            // aborting a running bar animation before the bar is laid out again for the new size.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            
            var pointX = width / 2;
            // A stroke as thick as the control, with both X values at the center, makes the line
            // fill the full width.
            _line.StrokeThickness = width;
            _line.X1 = pointX;
            _line.X2 = pointX;
            ClipWithPercentage(Percentage, width, height);

            _oldHeight = height;
            _oldWidth = width;
        }

        private void ClipWithPercentage(float percentage, double width, double height)
        {
            if (height <= 0 || width <= 0)
            {
                return;
            }
            
            // Out-of-range values are logged with an exception object and clamped to 0..1 rather
            // than thrown.
            if (percentage > 1)
            {
                var message = $"Percentage can't more than 1. Percentage value is {percentage}";
                Logger.Error(new PercentageAboveOneException(message), message);

                percentage = 1;
            }
            else if (percentage < 0)
            {
                var message = $"Percentage can't less than 0. Percentage value is {percentage}";
                Logger.Error(new PercentageBelowZeroException(message), message);
                
                percentage = 0;
            }

            if (percentage == 0)
            {
                _line.IsVisible = false;
                return;
            }

            _line.IsVisible = true;

            var half = width / 2;
            // Endpoints are inset by half the width so the round cap stays inside the control;
            // with width 10 and height 100, bottomLine is 95.
            var bottomLine = height - half;

            var pos = height * percentage;

            // When the filled height is less than the bar width, a zero-length line at bottomLine
            // draws only its cap, a circle as wide as the bar.
            if (pos < width)
            {
                _line.Y1 = bottomLine;
                _line.Y2 = bottomLine;

                return;
            }

            _cancellationTokenSource.Token.Register(() => this.AbortAnimation(AnimationName));

            // Moving Y1 up by pos minus width, plus the two half-width caps, gives a visible
            // length of pos. With width 10, height 100 and percentage 0.5, pos is 50 and target is
            // 40, so Y1 animates from 95 to 55, covering 50 to 100.
            var target = pos - width;

            // Y1 animates from bottomLine to bottomLine minus target over 2000 ms at 16 ms steps
            // with CubicOut easing, and each call starts again from the bottom.
            new Animation(v =>
            {
                _line.Y1 = bottomLine - v;
                _line.Y2 = bottomLine;
            }, 0, target).Commit(this, AnimationName, 16, 2000, Easing.CubicOut);
        }
    }
}
