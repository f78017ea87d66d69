/*
 * Label that shrinks its font until the wrapped text fits the height it was given. After layout,
 * OnSizeAllocated measures the text at the allocated width with unbounded height. If the text
 * overflows by more than 0.1, a bisection runs between MinFontSize and MaxFontSize, and each probe
 * sets FontSize and measures again.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class FontCalcResult
    {
        public double FontSize { get; set; }

        public double TextHeight { get; set; }
    }

    public class AutoSizeLabel : Label

    {
        private const double Precision = 0.1;

        public static readonly BindableProperty MaxFontSizeProperty = BindableProperty.Create(
            nameof(MaxFontSize), typeof(double), typeof(AutoSizeLabel), 24d);

        public static readonly BindableProperty MinFontSizeProperty = BindableProperty.Create(
            nameof(MinFontSize), typeof(double), typeof(AutoSizeLabel), 10d);

        public double MaxFontSize
        {
            get => (double) GetValue(MaxFontSizeProperty);
            set => SetValue(MaxFontSizeProperty, value);
        }

        public double MinFontSize
        {
            get => (double) GetValue(MinFontSizeProperty);
            set => SetValue(MinFontSizeProperty, value);
        }


        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (width > 0 && height > 0)
            {
                var size = Measure(width, double.PositiveInfinity, MeasureFlags.None);
                if (size.Request.Height - height > Precision)
                {
                    CalculateSizeToFitAvailableSpace();
                }
            }
        }

        private void CalculateSizeToFitAvailableSpace()

        {
            var minFontSize = FontCalc(MinFontSize);
            var maxFontSize = FontCalc(MaxFontSize);
            // Bisection treats minFontSize as fitting and maxFontSize as overflowing. With the
            // defaults 10 and 24 it probes 17, then 13.5 or 20.5, and stops once the two are
            // within 0.1.
            while (maxFontSize.FontSize - minFontSize.FontSize > Precision)

            {
                var midFontSize = (minFontSize.FontSize + maxFontSize.FontSize) / 2;
                var midFontCalculated = FontCalc(midFontSize);
                if (midFontCalculated.TextHeight - Height > Precision)
                {
                    maxFontSize = midFontCalculated;
                }
                else
                {
                    minFontSize = midFontCalculated;
                }
            }

            // Ends on the lower bound, so if even MinFontSize overflows, that size is still used.
            FontSize = minFontSize.FontSize;
        }

        private FontCalcResult FontCalc(double fontSize)
        {
            // Setting FontSize here changes the live label on each probe. The final size is
            // assigned after the loop.
            FontSize = fontSize;
            var req = Measure(Width, double.PositiveInfinity, MeasureFlags.None);
            return new FontCalcResult {FontSize = fontSize, TextHeight = req.Request.Height};
        }
    }
}
