// Stand-in for SkiaSharp.Extended.Svg's SKSvg (not served): loading and the picture come from
// Svg.Skia's SKSvg; CanvasSize is the size of the loaded picture.
using SkiaSharp;

namespace SkiaSharp.Extended.Svg
{
    public class SKSvg : global::Svg.Skia.SKSvg
    {
        /// <summary>The document's size; empty before anything is loaded.</summary>
        public SKSize CanvasSize => Picture?.CullRect.Size ?? SKSize.Empty;
    }
}
