using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper
{
    public static class ColorInterpolationExtensions
    {
        /// <summary>
        /// The colour a fraction of the way from this colour to the other (0 = this, 1 = other),
        /// each channel interpolated linearly; the fraction is clamped to 0..1.
        /// </summary>
        public static Color InterpolateTo(this Color from, Color to, double fraction)
        {
            var f = double.IsNaN(fraction) ? 0 : Math.Max(0, Math.Min(1, fraction));
            return new Color(from.R + (to.R - from.R) * f, from.G + (to.G - from.G) * f, from.B + (to.B - from.B) * f, from.A + (to.A - from.A) * f);
        }
    }
}
