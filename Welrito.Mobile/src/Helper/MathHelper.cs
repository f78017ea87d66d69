using System;

namespace Welrito.Mobile.Helper
{
    /// <summary>
    /// Rounding for prices and discounts shown to the user, and picking the nearer of two values.
    /// </summary>
    public static class MathHelper
    {
        public static double RoundUpToNearestTen(double value) => RoundUpToNearest(value, 10);

        public static double RoundUpToNearest(double value, double step) => Math.Ceiling(value / step) * step;

        public static double RoundDownToNearest(double value, double step) => Math.Floor(value / step) * step;

        public static double RoundToNearest(double value, double step) => Math.Round(value / step, MidpointRounding.AwayFromZero) * step;

        /// <summary>
        /// Cuts the digits after the given decimal place without rounding, e.g. 4.999 to 4.99.
        /// </summary>
        public static double TruncateToDecimalPlace(double value, int decimalPlaces)
        {
            var factor = Math.Pow(10, decimalPlaces);
            return Math.Truncate(value * factor) / factor;
        }

        /// <summary>
        /// The one of lower and upper that is closer to value; a tie gives lower.
        /// </summary>
        public static int GetNearestValue(int lower, int upper, int value) => Math.Abs(value - lower) <= Math.Abs(upper - value) ? lower : upper;
    }
}
