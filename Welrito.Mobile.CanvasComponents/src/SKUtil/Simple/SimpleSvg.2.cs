/*
 * Holds an SVG reduced to one path with its intrinsic size, plus two optional prebuilt paints,
 * antialiased and not, from which the drawer picks one per call.
 */
using System.ComponentModel.DataAnnotations;
using Welrito.Common;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.SkUtil.Simple
{
    public class SimpleSvg
    {
        private readonly SKPaint svgStyleWithAntialiasing;

        private readonly SKPaint svgStyleWithoutAntialiasing;

        private readonly SKPath path;

        private readonly SKSize size;

        [Required]
        public SKPath Path => this.path;

        [Required]
        public SKSize Size => this.size;

        public SKPaint SvgStyleWithAntialiasing => this.svgStyleWithAntialiasing;

        public SKPaint SvgStyleWithoutAntialiasing => this.svgStyleWithoutAntialiasing;

        public SimpleSvg(SKPath path, SKSize size, SKPaint svgStyleWithAntialiasing, SKPaint svgStyleWithoutAntialiasing)
        {
            // Only the path goes through CheckNonNull; either paint may be null, and the drawer
            // then falls back to a cached paint.
            this.path = path.CheckNonNull(nameof(path));
            this.size = size;
            this.svgStyleWithAntialiasing = svgStyleWithAntialiasing;
            this.svgStyleWithoutAntialiasing = svgStyleWithoutAntialiasing;
        }
    }
}
