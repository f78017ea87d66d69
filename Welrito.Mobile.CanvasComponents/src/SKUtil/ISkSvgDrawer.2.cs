/*
 * Declares drawing an SVG onto an SKCanvas at a position and width, either by file name or from an
 * SKSvg, returning an SKSize.
 */
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.SkUtil
{
    public interface ISkSvgDrawer
    {
        /// <summary>
        /// Only this file-name overload takes isSimpleSvg.
        /// </summary>
        SKSize DrawSvg(SKCanvas canvas, DrawInfo drawInfo, string filename, float x, float y, float width, SKPaint styleOverride = null, bool isSimpleSvg = false,
            bool? antialiasingOverride = default);

        SKSize DrawSvg(SKCanvas canvas, DrawInfo drawInfo, SKSvg svg, float x, float y, float width, SKPaint styleOverride = null, bool? antialiasingOverride = default);
    }
}
