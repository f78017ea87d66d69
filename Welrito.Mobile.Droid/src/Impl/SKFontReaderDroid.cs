/*
 * Loads a SkiaSharp typeface from the current activity's packaged assets by path, returning null
 * when the asset manager is missing; the stream is disposed after reading.
 */
using Plugin.CurrentActivity;
using Welrito.Mobile.CanvasComponents;
using SkiaSharp;

namespace Welrito.Mobile.Droid.Impl
{
    public class SKFontReaderDroid : AbstractSKFontReaderBase
    {
        protected override SKTypeface ReadFont(string fontPath)
        {
            var assets = CrossCurrentActivity.Current.Activity.Assets;

            if (assets == null)
            {
                return null;
            }

            using (var stream = assets.Open(fontPath))
            {
                return SKTypeface.FromStream(stream);
            }
        }
    }
}
