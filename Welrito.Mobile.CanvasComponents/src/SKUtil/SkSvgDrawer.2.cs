/*
 * Draws SVG assets on a SkiaSharp canvas at x,y, scaled to a requested width, and returns the
 * scaled size. A filename is drawn either as a full SKSvg picture or, with isSimpleSvg, as one
 * path from SimpleSvgParser. Each file is loaded once into static filename-keyed dictionaries
 * shared by all instances. MeasureSizeOnly skips drawing, and exceptions are logged and yield a
 * zero size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using NLog;
using Welrito.Common;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using Welrito.Mobile.CanvasComponents.SkUtil.Simple;

namespace Welrito.Mobile.CanvasComponents.SkUtil
{
    public class SkSvgDrawer : ISkSvgDrawer
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Nothing in this class removes entries, so each parsed file stays for the life of the
        /// process.
        /// </summary>
        private static readonly
            IDictionary<string, SimpleSvg> simpleSvgCache = new
                Dictionary<string, SimpleSvg>();

        private static readonly
            IDictionary<string, SKSvg> svgCache = new
                Dictionary<string, SKSvg>();

        private readonly IStreamResourceLoader streamResourceLoader;

        public SkSvgDrawer(IStreamResourceLoader streamResourceLoader)
        {
            this.streamResourceLoader = streamResourceLoader;
        }

        public SKSize DrawSvg(
            SKCanvas canvas,
            DrawInfo drawInfo,
            string filename,
            float x,
            float y,
            float width,
            SKPaint styleOverride = null,
            bool isSimpleSvg = false,
            bool? antialiasingOverride = null)
        {
            try
            {
                if (isSimpleSvg)
                {
                    return this.DrawSimpleSvg(canvas, drawInfo, filename, styleOverride, x, y, width, antialiasingOverride);
                    
                }

                var svg = this.LoadSvg(filename);
                // This binds to the private overload, so styleOverride is passed as is, no default
                // paint is looked up, and antialiasingOverride is not used on this branch.
                return DrawSvg(canvas, drawInfo, svg, x, y, width, styleOverride);
            }
            catch (Exception e)
            {
                logger.Error(e, "failed to draw svg from filename (simplesvg: {0})", isSimpleSvg);
                return default;
            }
        }
        
        private static SKSize DrawSvg(SKCanvas canvas, DrawInfo drawInfo, SKSvg svg, float x, float y, float width,
            SKPaint styleOverride = null)
        {
            var size = svg.CanvasSize;
            // Uniform scale from the SVG's own width: a 24 by 12 canvas drawn at width 48 gives
            // scale 2 and a returned size of 48 by 24.
            var scale = width / size.Width;
            if (drawInfo.MeasureSizeOnly)
            {
                return new SKSize(size.Width * scale, size.Height * scale);
            }

            // Scale then translate: a point (px, py) lands at (px*scale + x, py*scale + y), so x,y
            // is the top-left of the drawn image.
            var matrix = SKMatrix.CreateIdentity();
            matrix.ScaleX = scale;
            matrix.ScaleY = scale;
            matrix.TransX = x;
            matrix.TransY = y;
            
            canvas.DrawPicture(svg.Picture, ref matrix, styleOverride);

            return new SKSize(size.Width * scale, size.Height * scale);
        }

        public SKSize DrawSvg(
            SKCanvas canvas,
            DrawInfo drawInfo,
            SKSvg svg,
            float x,
            float y,
            float width,
            SKPaint styleOverride = null,
            bool? antialiasingOverride = null)
        {
            try
            {
                // An explicit style wins; otherwise a cached paint is chosen by the antialiasing
                // override or, failing that, SKConstants.UseAntialiasing.
                var paintToUse = styleOverride ?? GetStyle(drawInfo,
                    antialiasingOverride ?? SKConstants.UseAntialiasing);
                var size = DrawSvg(canvas, drawInfo, svg, x, y,
                    width,
                    paintToUse);
                return size;
            }
            catch (Exception e)
            {
                logger.Error(e, "failed to draw svg from svg instance");
                return default;
            }
        }

        private SKSize DrawSimpleSvg(
            SKCanvas canvas,
            DrawInfo drawInfo,
            string filename,
            SKPaint styleOverride,
            float x,
            float y,
            float width,
            bool? antialiasingOverride)
        {
            var svg = this.LoadSimpleSvg(filename);
            var scale = width / svg.Size.Width;
            if (drawInfo.MeasureSizeOnly)
            {
                return new SKSize(svg.Size.Width * scale, svg.Size.Height * scale);
            }

            var matrix = SKMatrix.CreateIdentity();
            matrix.ScaleX = scale;
            matrix.ScaleY = scale;
            matrix.TransX = x;
            matrix.TransY = y;
            // Transform works in place, so the cached path is copied first to keep later draws at
            // their original size.
            var scaledPath = new SKPath(svg.Path);
            scaledPath.Transform(matrix);

            var antialiasing = antialiasingOverride ?? SKConstants.UseAntialiasing;
            // Order of choice: styleOverride, then the SimpleSvg's own paint for the chosen mode,
            // then a cached plain paint when that one is null.
            var paintToUse = styleOverride ??
                             (antialiasing
                                  ? svg.SvgStyleWithAntialiasing
                                  : svg.SvgStyleWithoutAntialiasing)
                             ?? GetStyle(drawInfo, antialiasing);

            canvas.DrawPath(scaledPath, paintToUse);

            var size = new SKSize(svg.Size.Width * scale, svg.Size.Height * scale);
            return size;
        }

        private static SKPaint GetStyle(DrawInfo drawInfo, bool antialiasing)
        {
            // The flag's text, "True" or "False", tells the two paints apart in the style cache;
            // the lambda builds one that only sets IsAntialias.
            var paint = StyleCache.GetStyle(StyleCacheKey.Empty,
                antialiasing.ToString(),
                drawInfo,
                () => new SKPaint {IsAntialias = antialiasing});
            return paint;
        }

        private SimpleSvg LoadSimpleSvg(string filename)
        {
            if (simpleSvgCache.TryGetValue(filename, out var svg))
            {
                return svg;
            }

            using Stream svgStream = streamResourceLoader.OpenStream(filename);
            // The stream is disposed when the method returns; if parsing throws, nothing is cached
            // and the public DrawSvg logs the error and returns a zero size.
            svg = SimpleSvgParser.ParseSimpleSvg(XElement.Load(svgStream));
            simpleSvgCache[filename] = svg;

            return svg;
        }

        private SKSvg LoadSvg(string filename)
        {
            // Same load-once pattern, but as a full SKSvg whose Picture and CanvasSize are reused
            // on every draw.
            if (svgCache.TryGetValue(filename, out var svg))
            {
                return svg;
            }

            svg = new SKSvg();
            using Stream svgStream = streamResourceLoader.OpenStream(filename);
            svg.Load(svgStream);

            svgCache[filename] = svg;

            return svg;
        }
    }
    
}
