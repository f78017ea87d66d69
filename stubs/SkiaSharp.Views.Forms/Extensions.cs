// Stand-in for SkiaSharp.Views.Forms' Extensions (not served): the Forms-to-Skia colour conversion.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class Extensions
    {
        /// <summary>Color.Default (all parts -1) comes out transparent.</summary>
        public static SKColor ToSKColor(this Color color) =>
            new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));

        private static byte ToByte(double part) => (byte)Math.Round(Math.Clamp(part, 0, 1) * 255);
    }
}
