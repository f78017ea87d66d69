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
    }
}
