/*
 * Converts an SVG element into a SimpleSvg made of one combined path, the canvas size taken from
 * viewBox, and two paints. It reads one level only: an optional single g child of the root, then
 * the path children of that g, or of the root if there is no g. Attributes from the g and from the
 * first path are merged, then applied as one transform to the combined path and as one style to
 * both paints.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Welrito.Mobile.CanvasComponents.SkUtil.Simple
{
    public static class SimpleSvgParser
    {
        public static SimpleSvg ParseSimpleSvg(XElement xml)
        {
            // Split on single spaces, entries 2 and 3 give width and height, so "0 0 24 24" gives
            // 24×24. A missing viewBox gives 0×0.
            string text = xml.Attribute("viewBox")?.Value ?? "0 0 0 0";
            string[] array = text.Split(' ');
            SKSize canvasSize = new SKSize(float.Parse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture), float.Parse(array[3], NumberStyles.Float, CultureInfo.InvariantCulture));
            SimpleSvgAttributes simpleSvgAttributes = new SimpleSvgAttributes();
            XElement xElement = xml;
            // SingleOrDefault throws if the root has more than one g child.
            XElement xElement2 = xElement.Elements().SingleOrDefault((XElement element) => element.Name.LocalName == "g");
            if (xElement2 != null)
            {
                xElement = xElement2;
                simpleSvgAttributes = simpleSvgAttributes.Merge(ParseAttributes(xElement));
            }
            XElement[] array2 = xElement.Elements().Where((XElement element) => element.Name.LocalName == "path").ToArray();
            // Only the first path's attributes are read. Its opacity and fill override the g's,
            // and its transform becomes the inner one.
            simpleSvgAttributes = simpleSvgAttributes.Merge(ParseAttributes(array2.FirstOrDefault()));
            SKPath[] array3 = (from data in array2.Select((XElement element) => element.Attribute("d")?.Value).Where((string value) => value != null).Where((string value) => !string.IsNullOrWhiteSpace(value))
                               select data into pathData
                               select SKPath.ParseSvgPathData(pathData)).ToArray();
            SKPath sKPath;
            // A single path is used as is. No paths yields an empty new path.
            if (array3.Length == 1)
            {
                sKPath = array3[0];
            }
            else
            {
                sKPath = new SKPath();
                SKPath[] array4 = array3;
                for (int i = 0; i < array4.Length; i++)
                {
                    SKPath path = array4[i];
                    sKPath.AddPath(path);
                }
            }
            if (simpleSvgAttributes.TryParseSvgTransformMatrix(out var matrix))
            {
                sKPath.Transform(matrix);
            }
            SKPaint sKPaint = simpleSvgAttributes.ParseSvgStyle();
            if (sKPaint != null)
            {
                sKPaint.IsAntialias = true;
            }
            // The clone is the same style with antialiasing off. Both paints are null when no
            // style parsed.
            SKPaint sKPaint2 = sKPaint?.Clone();
            if (sKPaint2 != null)
            {
                sKPaint2.IsAntialias = false;
            }
            return new SimpleSvg(sKPath, canvasSize, sKPaint, sKPaint2);
        }

        private static SimpleSvgAttributes ParseAttributes(XElement element)
        {
            if (element == null)
            {
                return new SimpleSvgAttributes();
            }
            // Plain attributes come first so that matching style entries, applied after, replace
            // them.
            SimpleSvgAttributes result = new SimpleSvgAttributes().WithTransform(element.Attribute("transform")?.Value).WithOpacity(element.Attribute("opacity")?.Value).WithFill(element.Attribute("fill")?.Value);
            string style = element.Attribute("style")?.Value;
            if (string.IsNullOrWhiteSpace(style))
            {
                return result;
            }
            // "fill: #ff0000; opacity:0.5" becomes {fill: #ff0000, opacity: 0.5} with trimmed
            // parts. A repeated key makes ToDictionary throw, and an entry without a colon fails
            // on pair[1].
            Dictionary<string, string> array = (from entry in style.Split(';')
                                                where !string.IsNullOrWhiteSpace(entry)
                                                select entry into entry
                                                select entry.Split(':').Select((string part) => part.Trim()).ToArray()).ToDictionary((string[] pair) => pair[0], (string[] pair) => pair[1]);
            string value;
            if (array.TryGetValue("opacity", out value))
            {
                result = result.WithOpacity(value);
            }
            string value2;
            if (!array.TryGetValue("fill", out value2))
            {
                return result;
            }
            return result.WithFill(value2);
        }
    }
}
