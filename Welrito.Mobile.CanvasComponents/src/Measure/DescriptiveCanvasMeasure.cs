/*
 * Lays out the opening of a staff line: the clef, then the key signature, then the time signature,
 * each drawn left to right from a running x position. InternalMeasureDraw chains the three private
 * drawers. Each drawer returns the width it used, so the next one starts where the previous ended.
 * When drawInfo.MeasureSizeOnly is set, the DrawText calls are skipped but the widths are still
 * measured, so the same path serves both sizing and painting. A part that is absent (no clef,
 * empty key signature, missing numerator or denominator) contributes zero width.
 */
using System;
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.FontMapping;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Measure
{
    /// <summary>
    /// Holds optional clef, key signature and time signature values and renders only those that are
    /// present.
    /// </summary>
    public class DescriptiveCanvasMeasure : CanvasMeasure
    {
        /// <summary>
        /// Unscaled baseline y of the time signature numerator; the denominator sits four half-line
        /// heights below it.
        /// </summary>
        private const float gCoord = 31.5f;
        private const float clefYCoord = 48f;
        private const float clefFontSize = 65f;
        /// <summary>
        /// Although named as an x offset, it shifts the clef's vertical anchor: for a bass clef the
        /// y is 48 + (-30.5) = 17.5 before scaling.
        /// </summary>
        private const float xOffset = -30.5f;
        /// <summary>
        /// Extra unscaled gap added to FormsMinSpacing after the time signature only.
        /// </summary>
        private const int entryOffset = 10;
        private const int fontSize = 62;

        private readonly ICharMapper charMapper = new BravuraCharMapper();
        /// <summary>
        /// Each step counts half-lines and decides the vertical position of its accidental glyph.
        /// </summary>
        private readonly (Accidental accidental, int step)[] keySignatureEntries;
        /// <summary>
        /// Reading this when no clef was given throws InvalidOperationException, because it unwraps
        /// the nullable.
        /// </summary>
        public Clef Clef => clef.Value;
        private Clef? clef;
        private int? numerator;
        private int? denominator;

        /// <summary>
        /// Because of params, omitting the key signature yields an empty array, which
        /// DrawKeySignature treats as no signature.
        /// </summary>
        public DescriptiveCanvasMeasure(CanvasScoreSheet container, Clef? clef = default(Clef?), int? numerator = default(int?), int? denominator = default(int?), params (Accidental, int) [] keySignatureEntries) : base(container)
        {
            this.clef = clef;
            this.keySignatureEntries = keySignatureEntries;
            this.numerator = numerator;
            this.denominator = denominator;
        }

        /// <summary>
        /// Copies the descriptive values from another measure; the key signature array is assigned
        /// by reference, so both measures share it.
        /// </summary>
        public DescriptiveCanvasMeasure(DescriptiveCanvasMeasure measure, CanvasScoreSheet container) : base(container)
        {
            clef = measure.clef;
            keySignatureEntries = measure.keySignatureEntries;
            numerator = measure.numerator;
            denominator = measure.denominator;
        }

        /// <summary>
        /// Same copy, but replaces the clef; passing null drops the clef from the new measure.
        /// </summary>
        public DescriptiveCanvasMeasure(DescriptiveCanvasMeasure measure, Clef? newClef, CanvasScoreSheet container) : base(container)
        {
            clef = newClef;
            keySignatureEntries = measure.keySignatureEntries;
            numerator = measure.numerator;
            denominator = measure.denominator;
        }

        /// <summary>
        /// Returns the clef glyph width plus the minimum form spacing, or 0 with nothing drawn when
        /// there is no clef.
        /// </summary>
        private float DrawClef(DrawInfo drawInfo, float curX)
        {
            if (!clef.HasValue)
                return 0;

            var style = StyleCache.GetStyle(StyleCacheKey.Clef, drawInfo,
                                            () => new SKPaint
                                                  {
                                                      Typeface = SKFontReader.GetBravura(),
                                                      TextSize = drawInfo.ScalingInfo
                                                                         .ScaleWithoutAdaption(clefFontSize),
                                                      Color = Container.SKResources.SKColors.Black
                                                  });
            
            var clefGlyph = charMapper.MapClefToChar(clef.Value);
            var clefString = clefGlyph.ToString();
            if (!drawInfo.MeasureSizeOnly)
            {
                var anchorYCoord = clefYCoord;
                if (clef == Clef.Bass)
                    anchorYCoord += xOffset;

                var yCoord = drawInfo.ScalingInfo.ScaleWithoutAdaption(anchorYCoord);
                drawInfo.Canvas.DrawText(clefString, drawInfo.TranslateX(curX), drawInfo.TranslateY(yCoord), style);
            }

            // Width is measured even in size-only mode, so sizing and painting passes give the
            // same layout.
            var actWidth = MeasurementUtil.AdaptiveMeasureText(style, clefString, drawInfo.ScalingInfo);
            return actWidth + drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(CanvasScoreLine.FormsMinSpacing);
        }
        
        /// <summary>
        /// Places accidentals side by side, each at curX plus the widths already used, then adds
        /// one trailing spacing.
        /// </summary>
        private float DrawKeySignature(DrawInfo drawInfo, float curX)
        {
            if (!keySignatureEntries.Any())
                return 0;

            var res = 0f;

            var style = StyleCache.GetStyle(StyleCacheKey.Music, drawInfo,
                () => new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Typeface = SKFontReader.GetBravura(),
                    TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasEntry.FormsEntryFontSize),
                    Color = Container.SKResources.SKColors.Black
                });

            var entries = keySignatureEntries;
            for (var i = 0; i < entries.Length; i++)
            {
                var entry = entries[i];
                var ch = charMapper.MapAccidentalToChar(entry.accidental);
                var entryString = ch.ToString();
                if (!drawInfo.MeasureSizeOnly)
                {
                    // Higher steps give smaller y values: with step 2 the unscaled y is
                    // FormsEntryYOffset minus two half-line heights.
                    var actY = (-1 * entry.step) * CanvasScoreLine.FormsHalflineHeight + CanvasEntry.FormsEntryYOffset;
                    var actYGap = drawInfo.ScalingInfo.ScaleWithoutAdaption(actY);
                    drawInfo.Canvas.DrawText(entryString, drawInfo.TranslateX(curX + res), drawInfo.TranslateY(actYGap), style);
                }
                res += MeasurementUtil.AdaptiveMeasureText(style, entryString, drawInfo.ScalingInfo);
            }

            // Trailing spacing is scaled without adaption first, then adapted horizontally, unlike
            // the clef, which uses ScaleWithHorizontalAdaption.
            res += drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsMinSpacing));
            return res;
        }
        
        /// <summary>
        /// Numerator and denominator are drawn at the same x, so the width is the wider of the two;
        /// for 12/8 it is the width of "12".
        /// </summary>
        private float DrawTimeSignature(DrawInfo drawInfo, float curX)
        {
            if (!numerator.HasValue || !denominator.HasValue)
                return 0;

            // Both DrawBeatType calls run, so both numbers are painted before their widths are
            // compared.
            var max = MathF.Max(DrawBeatType(drawInfo, curX, numerator.Value,
                                                                               drawInfo.ScalingInfo
                                                                                       .ScaleWithoutAdaption(gCoord)),
                                DrawBeatType(drawInfo, curX, denominator.Value,
                                                                                    drawInfo.ScalingInfo
                                                                                            .ScaleWithoutAdaption(
                                                                                                gCoord +
                                                                                                CanvasScoreLine.FormsHalflineHeight *
                                                                                                4)));
            return max + drawInfo.ScalingInfo.AdaptHorizontalScale(
                drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsMinSpacing + entryOffset));
        }

        /// <summary>
        /// Draws the integer as text in the bold beat font at the given scaled baseline and returns
        /// its measured width.
        /// </summary>
        private float DrawBeatType(DrawInfo drawInfo, float curX, int beats, float actY)
        {
            var style = StyleCache.GetStyle(StyleCacheKey.BeatSign, drawInfo,
                () => new SKPaint
                {
                    Typeface = SKFontReader.GetYrsaBold(),
                    TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(fontSize),
                    Color = Container.SKResources.SKColors.Black
                });
            
            if (!drawInfo.MeasureSizeOnly)
                drawInfo.Canvas.DrawText(beats.ToString(), drawInfo.TranslateX(curX), drawInfo.TranslateY(actY),
                                         style);

            return MeasurementUtil.AdaptiveMeasureText(style, beats.ToString(), drawInfo.ScalingInfo);
        }

        /// <summary>
        /// The order of these calls is the left-to-right order on the staff, since each one
        /// receives the width accumulated so far as its x.
        /// </summary>
        protected override Dimension InternalMeasureDraw(DrawInfo drawInfo)
        {
            var width = 0f;

            width += DrawClef(drawInfo, width);
            width += DrawKeySignature(drawInfo, width);
            width += DrawTimeSignature(drawInfo, width);

            return new Dimension(width);
        }
    }
}
