/*
 * Draws the opening descriptors of a staff from left to right: clef, key signature accidentals,
 * then the time signature stacked as numerator over denominator. Each part is optional, and a
 * missing part returns width 0 so the next part starts where the previous one ended. The same pass
 * serves both measuring and drawing: with CalculateWidthOnly set, nothing is painted but the
 * widths are still summed. Vertical offsets are scaled without horizontal adaption, while widths
 * and padding use the base class's adaptive scale. A shrunk measure therefore gets narrower but
 * not shorter.
 */
using System;
using SkiaSharp;
using System.Linq;
using Welrito.Mobile.Api;
using Xamarin.Forms;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Resources;
using Welrito.Mobile.FontMapping;
using Welrito.Mobile.FontMapping.Types;

namespace Welrito.Mobile.CanvasComponents.Measure
{
    public class DescriptiveCanvasMeasure : CanvasMeasure
    {
        private readonly ISKFontReader _skFontReader = DependencyService.Get<ISKFontReader>();
        private readonly ICharMapper _charMapper = DependencyService.Get<ICharMapper>();

        private Clef? _clef;
        private (Accidental, int)[] _keySignatureEntries;
        private int? _numerator, _denominator;

        private const float FormsBeatSignYOffset = 31.5f;
        private const float FormsBeatSignDenominatorYOffset = 63.5f;
        private const float FormsClefYOffset = 48f;
        private const float FormsClefFontSize = 65f;
        private const float FormsBassCleffYOffset = -30.5f;
        private const float FormsKeySignatureStaffLineDifference = 8f;
        private const float FormsKeySignatureYOffset = 39.65f;
        private const int FormsPaddingAfterBeatSign = 10;
        private const int FormsBeatSignFontSize = 62;

        /// <summary>
        /// Throws InvalidOperationException when the measure was built without a clef.
        /// </summary>
        public Clef Clef => _clef.Value;

        /// <summary>
        /// With no key signature arguments, the params array is empty, so PlaceKeySignature skips
        /// that part.
        /// </summary>
        public DescriptiveCanvasMeasure(Clef? clef = null, int? numerator = null, int? denominator = null, params (Accidental, int)[] keySignatureEntries)
        {
            _clef = clef;
            _keySignatureEntries = keySignatureEntries;
            _numerator = numerator;
            _denominator = denominator;
        }

        /// <summary>
        /// Copies the descriptors. The key signature array reference is shared, not duplicated.
        /// </summary>
        public DescriptiveCanvasMeasure(DescriptiveCanvasMeasure measure)
        {
            _clef = measure._clef;
            _keySignatureEntries = measure._keySignatureEntries;
            _numerator = measure._numerator;
            _denominator = measure._denominator;
        }

        /// <summary>
        /// Keeps the key and time signatures but swaps the clef. Passing null leaves the clef out
        /// of the drawing.
        /// </summary>
        public DescriptiveCanvasMeasure(DescriptiveCanvasMeasure measure, Clef? newClef)
        {
            _clef = newClef;
            _keySignatureEntries = measure._keySignatureEntries;
            _numerator = measure._numerator;
            _denominator = measure._denominator;
        }

        private float PlaceClef(IDrawInfo drawInfo, float startX)
        {
            if (!_clef.HasValue)
            {
                return 0;
            }

            var style = StyleCache.GetStyle(StyleCacheKey.Clef, drawInfo, () => new SKPaint
            {
                Typeface = _skFontReader.GetBravura(),
                TextSize = drawInfo.ScaleWithoutAdaption(FormsClefFontSize),
                Color = ColorLoader.Black.SKColor
            });
            var clef = _charMapper.MapClefToChar(_clef.Value).ToString();

            if (!drawInfo.CalculateWidthOnly)
            {
                var formsOffset = FormsClefYOffset;
                // The bass clef is raised: 48 + (-30.5) gives 17.5 forms units below drawInfo.Y.
                if (_clef == Clef.BASS)
                {
                    formsOffset += FormsBassCleffYOffset;
                }

                var offset = drawInfo.ScaleWithoutAdaption(formsOffset);

                drawInfo.Canvas.DrawText(clef, drawInfo.TranslateX(startX), drawInfo.TranslateY(offset), style);
            }

            // The returned width includes 10 forms units of padding, and that padding shrinks with
            // the adaptive scale.
            return style.AdaptiveMeasureText(clef, drawInfo) + drawInfo.ScaleWithHorizontalAdaption(FormsPaddingAfterBeatSign);
        }

        private float PlaceKeySignature(IDrawInfo drawInfo, float startX)
        {
            if (_keySignatureEntries.Length == 0)
            {
                return 0;
            }

            float x = 0;

            // The Music style is shared through StyleCache. Whichever caller first creates it
            // fixes its size of 55 units and its typeface until the cache is cleared.
            var style = StyleCache.GetStyle(StyleCacheKey.Music, drawInfo, () => new SKPaint
            {
                IsAntialias = true,
                Typeface = _skFontReader.GetBravura(),
                TextSize = drawInfo.ScaleWithoutAdaption(55),
                Color = ColorLoader.Black.SKColor
            });

            foreach (var descriptorPair in _keySignatureEntries)
            {
                var accidentalChar = _charMapper.MapAccidentalToChar(descriptorPair.Item1).ToString();

                if (!drawInfo.CalculateWidthOnly)
                {
                    // Item2 is a staff position: each step moves the glyph up 8 forms units from a
                    // base of 39.65. Position 2 gives 39.65 - 16 = 23.65, and position -1 gives
                    // 47.65.
                    var formsOffset = (-1 * descriptorPair.Item2 * FormsKeySignatureStaffLineDifference) + FormsKeySignatureYOffset;
                    var offset = drawInfo.ScaleWithoutAdaption(formsOffset);

                    drawInfo.Canvas.DrawText(accidentalChar, drawInfo.TranslateX(startX + x), drawInfo.TranslateY(offset), style);
                }

                // Each accidental starts where the previous one's measured width ended, so the
                // glyphs sit side by side.
                x += style.AdaptiveMeasureText(accidentalChar, drawInfo);
            }

            x += drawInfo.ScaleWithHorizontalAdaption(FormsPaddingAfterBeatSign);

            return x;
        }

        private float PlaceBeatSign(IDrawInfo drawInfo, float startX)
        {
            if (!_numerator.HasValue || !_denominator.HasValue)
            {
                return 0;
            }

            // Both numbers are drawn at the same x, and the wider one sets the width. For 12/8,
            // that is the width of "12".
            var maxWidth = Math.Max(
                PlaceBeatSignPart(drawInfo, startX, _numerator.Value, drawInfo.ScaleWithoutAdaption(FormsBeatSignYOffset)),
                PlaceBeatSignPart(drawInfo, startX, _denominator.Value, drawInfo.ScaleWithoutAdaption(FormsBeatSignDenominatorYOffset)));

            // Adds 20 forms units of adapted padding after the time signature.
            return maxWidth + drawInfo.ScaleWithHorizontalAdaption(20);
        }

        private float PlaceBeatSignPart(IDrawInfo drawInfo, float startX, int num, float offset)
        {
            var style = StyleCache.GetStyle(StyleCacheKey.BeatSign, drawInfo, () => new SKPaint
            {
                Typeface = _skFontReader.GetYrsaBold(),
                TextSize = drawInfo.ScaleWithoutAdaption(FormsBeatSignFontSize),
                Color = ColorLoader.Black.SKColor
            });

            if (!drawInfo.CalculateWidthOnly)
            {
                drawInfo.Canvas.DrawText(num.ToString(), drawInfo.TranslateX(startX), drawInfo.TranslateY(offset), style);
            }

            return style.AdaptiveMeasureText(num.ToString(), drawInfo);
        }

        /// <summary>
        /// The order matters: each part receives the running x as its start, so reordering these
        /// calls reorders the glyphs on screen.
        /// </summary>
        protected override float InternalMeasureDraw(IDrawInfo drawInfo)
        {
            var x = 0f;
            x += PlaceClef(drawInfo, x);
            x += PlaceKeySignature(drawInfo, x);
            x += PlaceBeatSign(drawInfo, x);

            return x;
        }
    }
}
