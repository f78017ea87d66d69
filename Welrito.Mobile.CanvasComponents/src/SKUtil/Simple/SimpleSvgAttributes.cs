/*
 * Holds the SVG presentation state an element inherits (a list of transform strings plus opacity
 * and fill text) and turns it into SkiaSharp objects. Merge and the With methods build new
 * instances that copy the transform list, so an outer element's attributes can be layered under an
 * inner one's. Once the state is assembled, ParseSvgStyle yields a paint and
 * TryParseSvgTransformMatrix folds the transforms into one matrix.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Welrito.Mobile.CanvasComponents.SkUtil.Simple
{
    public class SimpleSvgAttributes
    {
        private readonly string opacity;

        private readonly string fill;

        /// <summary>
        /// Kept in order from outermost to innermost, because copies append the source's list
        /// before any new entry.
        /// </summary>
        public readonly List<string> Transforms = new List<string>();

        /// <summary>
        /// Matches only matrix(a, b, c, d, e, f) with comma separators and plain decimals such as
        /// -1.5. Space-only separators, exponents and other functions like translate do not match.
        /// </summary>
        private static readonly Regex matrixRegex = new Regex(@"matrix\((-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?), *(-?\d+(?:\.\d+)?)\)");

        public string Opacity => opacity;

        public string Fill => fill;

        public SimpleSvgAttributes()
        {
        }

        /// <summary>
        /// Merge puts the base transforms before the override transforms, and a non-null override
        /// opacity or fill replaces the base value. For example, an override fill of null keeps the
        /// base fill "#000000".
        /// </summary>
        private SimpleSvgAttributes(SimpleSvgAttributes baseAttributes, SimpleSvgAttributes overrides)
        {
            Transforms.AddRange(baseAttributes.Transforms);
            Transforms.AddRange(overrides.Transforms);
            opacity = overrides.Opacity ?? baseAttributes.Opacity;
            fill = overrides.Fill ?? baseAttributes.Fill;
        }

        /// <summary>
        /// Any new transform goes after the copied ones. A null opacity or fill keeps the source's
        /// value.
        /// </summary>
        private SimpleSvgAttributes(SimpleSvgAttributes source, string newTransform = null, string newOpacity = null, string newFill = null)
        {
            Transforms.AddRange(source.Transforms);
            if (newTransform != null)
            {
                Transforms.Add(newTransform);
            }
            string o = newOpacity;
            if (newOpacity == null)
            {
                o = source.Opacity;
            }
            opacity = o;
            string f = newFill;
            if (newFill == null)
            {
                f = source.Fill;
            }
            fill = f;
        }

        /// <summary>
        /// Returns null only when neither fill nor opacity parses. Opacity alone still creates a
        /// paint so that the alpha can be set.
        /// </summary>
        public SKPaint ParseSvgStyle()
        {
            SKPaint sKPaint = null;
            if (!string.IsNullOrWhiteSpace(Fill) && SKColor.TryParse(Fill, out var result))
            {
                sKPaint = CreatePaint();
                sKPaint.Color = result;
                sKPaint.Style = SKPaintStyle.Fill;
            }
            if (string.IsNullOrWhiteSpace(Opacity) || !double.TryParse(Opacity, NumberStyles.Float, CultureInfo.InvariantCulture, out var result2))
            {
                return sKPaint;
            }
            if (sKPaint == null)
            {
                sKPaint = CreatePaint();
            }
            // Opacity "0.5" gives 255.0 × 0.5 = 127.5, which the cast truncates to alpha 127. The
            // fill's RGB is kept.
            sKPaint.Color = sKPaint.Color.WithAlpha((byte)(255.0 * result2));
            return sKPaint;
        }

        public bool TryParseSvgTransformMatrix(out SKMatrix matrix)
        {
            matrix = SKMatrix.Identity;
            bool result = false;
            // Popping yields the innermost transform first, and each outer matrix is concatenated
            // on its left. With [outer, inner] the result is outer × inner, and identity with
            // false when nothing matches.
            Stack<string> stack = new Stack<string>(Transforms);
            while (stack.TryPop(out var result2))
            {
                if (string.IsNullOrEmpty(result2))
                {
                    continue;
                }
                Match match = matrixRegex.Match(result2);
                if (!match.Success)
                {
                    continue;
                }
                SKMatrix sKMatrix = new SKMatrix(SKMatrix.Identity.Values);
                GroupCollection groups = match.Groups;
                // The groups map to SVG matrix(a,b,c,d,e,f): a and d scale, b is the vertical
                // skew, c the horizontal skew, and e and f translate.
                sKMatrix.ScaleX = float.Parse(groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                sKMatrix.SkewY = float.Parse(groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                sKMatrix.SkewX = float.Parse(groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                sKMatrix.ScaleY = float.Parse(groups[4].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                sKMatrix.TransX = float.Parse(groups[5].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                sKMatrix.TransY = float.Parse(groups[6].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                result = true;
                matrix = SKMatrix.Concat(sKMatrix, matrix);
            }
            return result;
        }

        public SimpleSvgAttributes Merge(SimpleSvgAttributes attributes)
        {
            return new SimpleSvgAttributes(this, attributes);
        }

        /// <summary>
        /// A null value returns this same instance, so callers can pass a possibly missing
        /// attribute straight through.
        /// </summary>
        public SimpleSvgAttributes WithTransform(string transform)
        {
            if (transform == null)
            {
                return this;
            }
            return new SimpleSvgAttributes(this, transform, (string)null, (string)null);
        }

        public SimpleSvgAttributes WithOpacity(string opacity)
        {
            if (opacity == null)
            {
                return this;
            }
            return new SimpleSvgAttributes(this, (string)null, opacity, (string)null);
        }

        public SimpleSvgAttributes WithFill(string fill)
        {
            if (fill == null)
            {
                return this;
            }
            return new SimpleSvgAttributes(this, (string)null, (string)null, fill);
        }

        internal static SKPaint CreatePaint()
        {
            return new SKPaint();
        }
    }
}
