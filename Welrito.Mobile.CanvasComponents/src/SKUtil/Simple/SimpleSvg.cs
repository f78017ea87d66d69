/*
 * Holds one parsed simple SVG: a single path, its native size, and optional paints for drawing
 * with and without antialiasing.
 */
namespace Welrito.Mobile.CanvasComponents.SKUtil.Simple
{
    using System.ComponentModel.DataAnnotations;
    using Welrito.Common;
    using SkiaSharp;

    public class SimpleSvg
    {
        private readonly SKPath path;
        private readonly SKSize size;
        private readonly SKPaint svgStyleWithAntialiasing;
        private readonly SKPaint svgStyleWithoutAntialiasing;

        public SimpleSvg(SKPath path, SKSize size, SKPaint svgStyleWithAntialiasing, SKPaint svgStyleWithoutAntialiasing)
        {
            // The path is mandatory and checked here; either paint may be null, and the drawer
            // then falls back to a generic paint. Size is the reference the drawer divides the
            // target width by.
            this.path = NotNullUtil.CheckNonNull(path, nameof(path));
            this.size = size;
            this.svgStyleWithAntialiasing = svgStyleWithAntialiasing;
            this.svgStyleWithoutAntialiasing = svgStyleWithoutAntialiasing;
        }

        [Required]
        public SKPath Path => this.path;

        [Required]
        public SKSize Size => this.size;

        public SKPaint SvgStyleWithAntialiasing => this.svgStyleWithAntialiasing;

        public SKPaint SvgStyleWithoutAntialiasing => this.svgStyleWithoutAntialiasing;
    }
}
