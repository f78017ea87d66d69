/*
 * Draws SVG images onto a SkiaSharp canvas scaled to a requested width, or only measures them. A
 * filename goes either to the simple route, which parses the file into one SimpleSvg path and
 * draws it with a paint, or to the full route, which loads an SKSvg and draws its recorded
 * picture. Both parsed-file caches are static and keyed by filename, so every drawer instance
 * shares them. Each public call returns the scaled size, and any exception is logged and turned
 * into an empty size.
 */
namespace Welrito.Mobile.CanvasComponents.SKUtil
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Cache;
    using NLog;
    using Welrito.Mobile.Common;
    using Simple;
    using SkiaSharp;
    using SkiaSharp.Extended.Svg;
    using Util;

    public class SKSvgDrawer : ISKSvgDrawer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IStreamResourceLoader streamResourceLoader;
        /// <summary>
        /// Keyed by the filename exactly as passed; entries are never removed here, so each
        /// filename is parsed once per process.
        /// </summary>
        private static readonly IDictionary<string, SimpleSvg> SimpleSvgs = new Dictionary<string, SimpleSvg>();
        private static readonly IDictionary<string, SKSvg> Svgs = new Dictionary<string, SKSvg>();

        public SKSvgDrawer(IStreamResourceLoader streamResourceLoader)
        {
            this.streamResourceLoader = streamResourceLoader;
        }

        /// <summary>
        /// isSimpleSvg picks the route; antialiasingOverride and a null styleOverride get defaults
        /// only on the simple route, while the full route passes styleOverride straight to the
        /// picture draw.
        /// </summary>
        public SKSize DrawSvg(SKCanvas canvas, DrawInfo drawInfo, string filename, float x, float y, float width, SKPaint styleOverride = null, bool isSimpleSvg = false, bool? antialiasingOverride = null)
        {
            try
            {
                if (isSimpleSvg)
                {
                    return this.DrawSvgWithSvgDrawer(canvas, drawInfo, filename, styleOverride, x, y, width, antialiasingOverride);
                }

                var svg = this.LoadSvg(filename);
                return SKSvgDrawer.DrawOriginalSvg(canvas, drawInfo, svg, x, y, width, styleOverride);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "failed to draw svg from filename (simplesvg: {0})", isSimpleSvg);
                // A failed load or parse leaves nothing cached, so the next call for the same
                // filename tries again.
                return new SKSize();
            }
        }

        private static SKSize DrawOriginalSvg(SKCanvas canvas, DrawInfo drawInfo, SKSvg skSvg, float x, float y, float width, SKPaint styleOverride)
        {
            var svgSize = skSvg.CanvasSize;
            // Uniform scaling from the requested width: a 24x12 canvas at width 48 gives 2, so the
            // result is 48x24. A zero canvas width makes this float division infinite or NaN
            // rather than throwing.
            var svgScaling = width / svgSize.Width;

            // Measuring skips drawing but returns the same size the drawing branch would.
            if (drawInfo.MeasureSizeOnly)
            {
                return new SKSize(svgSize.Width * svgScaling, svgSize.Height * svgScaling);
            }
            else
            {
                var matrix = SKMatrix.CreateIdentity();
                matrix.ScaleX = svgScaling;
                matrix.ScaleY = svgScaling;
                // Translation is applied after scaling, so x and y are canvas units: with scale 2
                // and x 10, an SVG point at 5 lands at 20.
                matrix.TransX = x;
                matrix.TransY = y;

                canvas.DrawPicture(skSvg.Picture, ref matrix, styleOverride);
                return new SKSize(svgSize.Width * svgScaling, svgSize.Height * svgScaling);
            }
        }

        public SKSize DrawSvg(SKCanvas canvas, DrawInfo drawInfo, SKSvg svg,float x, float y, float width, SKPaint styleOverride = null, bool? antialiasingOverride = null)
        {
            try
            {
                // Unlike the filename route, a null override here is replaced by a cached paint
                // that sets only the antialiasing flag.
                var styleCopy = styleOverride ?? GetStyle(drawInfo, antialiasingOverride ?? SKConstants.UseAntialiasing);
                return DrawOriginalSvg(canvas, drawInfo, svg, x, y, width, styleCopy);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "failed to draw svg from svg instance");
                return new SKSize();
            }
        }

        private SKSize DrawSvgWithSvgDrawer(SKCanvas canvas, DrawInfo drawInfo, string filename, SKPaint styleOverride, float x, float y, float width, bool? antialiasingOverride)
        {
            var useAntialiasing = antialiasingOverride ?? SKConstants.UseAntialiasing;
            var simpleSvg = this.LoadSimpleSvg(filename);
            var scaling = width / simpleSvg.Size.Width;
            var matrix = SKMatrix.CreateIdentity();
            matrix.ScaleX = scaling;
            matrix.ScaleY = scaling;
            matrix.TransX = x;
            matrix.TransY = y;


            // Copies the cached path before transforming so the shared SimpleSvg keeps its
            // original coordinates; the transform runs even when only measuring.
            var path = new SKPath(simpleSvg.Path);
            path.Transform(matrix);
            if (!drawInfo.MeasureSizeOnly)
            {
                // Paint fallback order: caller override, then the SVG's own paint for the chosen
                // antialiasing mode, then a generic cached paint.
                if (styleOverride == null)
                {
                    if (useAntialiasing)
                    {
                        styleOverride = simpleSvg.SvgStyleWithAntialiasing
                                        ?? GetStyle(drawInfo, true);
                    }
                    else
                    {
                        styleOverride = simpleSvg.SvgStyleWithoutAntialiasing
                                        ?? GetStyle(drawInfo, false);
                    }
                }
                canvas.DrawPath(path, styleOverride);
            }

            return new SKSize(simpleSvg.Size.Width * scaling, simpleSvg.Size.Height * scaling);
        }

        private static SKPaint GetStyle(DrawInfo drawInfo, bool useAntialiasing)
        {
            // The flag's string form ("True" or "False") under an empty key separates the two
            // variants in StyleCache; the factory builds the paint when the cache has none.
            return StyleCache.GetStyle(StyleCacheKey.Empty, useAntialiasing.ToString(), drawInfo, () => new SKPaint
            {
                IsAntialias = useAntialiasing,
            });
        }

        private SimpleSvg LoadSimpleSvg(string filename)
        {
            while (true)
            {
                if (!SimpleSvgs.TryGetValue(filename, out var svg))
                {
                    Stream stream = null;
                    try
                    {
                        stream = this.streamResourceLoader.OpenStream(filename);

                        // Parses the whole XML into one path, size and paints; only a successful
                        // result is cached, and the stream is disposed whether or not parsing
                        // succeeds.
                        var parsedSvg = SimpleSvgParser.ParseSimpleSvg(System.Xml.Linq.XElement.Load(stream));
                        SimpleSvgs[filename] = parsedSvg;
                        return parsedSvg;
                    }
                    finally
                    {
                        stream?.Dispose();
                    }
                }

                return svg;
            }
        }
        private SKSvg LoadSvg(string filename)
        {
            while (true)
            {
                if (!Svgs.TryGetValue(filename, out var svg))
                {
                    svg = new SKSvg();

                    Stream stream = null;
                    try
                    {
                        stream = this.streamResourceLoader.OpenStream(filename);
                        svg.Load(stream);
                    }
                    finally
                    {
                        stream?.Dispose();
                    }
                    
                    // Stored only after Load returns, so an SKSvg that fails to load is never
                    // cached.
                    Svgs[filename] = svg;
                    return svg;
                }

                return svg;
            }
        }
    }
}
