/*
 * Draws an SVG at a position and width on a SkiaSharp canvas and returns an SKSize.
 */
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;
using SkiaSharp.Extended.Svg;

namespace Welrito.Mobile.CanvasComponents.SKUtil {
    public interface ISKSvgDrawer {
        SKSize DrawSvg(SKCanvas canvas, DrawInfo drawInfo, string filename, float x, float y, float width,
            SKPaint styleOverride = null, bool isSimpleSvg = false, bool? antialiasingOverride = null);

        /// <summary>
        /// This overload takes an SKSvg that is already loaded and has no isSimpleSvg flag.
        /// </summary>
        SKSize DrawSvg(SKCanvas canvas, DrawInfo drawInfo, SKSvg svg, float x, float y, float width,
            SKPaint styleOverride = null, bool? antialiasingOverride = null);
    }
}
