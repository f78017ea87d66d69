using Xamarin.Forms;

namespace Welrito.Mobile.Helper
{
    public static class ColorHelper
    {
        /// <summary>
        /// The color as "#RRGGBB" (SVG colour text, alpha dropped).
        /// </summary>
        public static string ToHexWithoutAlpha(Color color)
        {
            return $"#{(int)(color.R * 255):X2}{(int)(color.G * 255):X2}{(int)(color.B * 255):X2}";
        }

        /// <summary>
        /// The colour a fraction of the way from one colour to the other (the form the animated views call).
        /// </summary>
        public static Color InterpolateTo(Color from, Color to, double fraction) => from.InterpolateTo(to, fraction);
    }
}
