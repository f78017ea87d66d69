/*
 * Lays out and draws a rest glyph from the Bravura font, with optional dots, an annotation-colour
 * overlay and feedback legend circles. The constructor gives pre-beat rests a faded gray colour
 * and a separate style key, so their paint stays apart from that of normal rests in StyleCache.
 * InternalDraw always measures the glyph and sets AbsoluteEntryWidth, but paints only when the
 * pass is not measure-only. It then derives the ball anchor from RelativeY and returns the width.
 */
using System;
using MusicXml.Lib.Domain;
using SkiaSharp;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Entry
{
    public class CanvasRest : CanvasEntry
    {
        private readonly SKColor RestColor;
        private readonly StyleCacheKey EntryStyleCacheKey;
        private readonly bool _isPreBeat;

        public bool IsPreBeat => _isPreBeat;

        public CanvasRest(float musicXmlXPosition, CanvasEntryLength length, int numberOfDots, Notations notations, TimeModifications timeModifications, int musicXmlDuration,
            RegularCanvasMeasure measure, bool isPreBeat = false) : base(
            musicXmlXPosition, length, numberOfDots, notations, timeModifications, musicXmlDuration, measure)
        {
            _isPreBeat = isPreBeat;
            // Pre-beat rests use gray at alpha 80 of 255, so they render partly transparent next
            // to black regular rests.
            RestColor = isPreBeat ? Container.SKResources.SKColors.Gray.WithAlpha((byte) 80) : Container.SKResources.SKColors.Black;
            EntryStyleCacheKey = isPreBeat ? StyleCacheKey.PreBeatRest : StyleCacheKey.Rest;
        }

        protected override Dimension InternalDraw(DrawInfo drawInfo)
        {
            // Legend circles are requested before any measuring, and DrawFeedbackLegend returns
            // early unless the legend is enabled and shown and the rest is annotated.
            DrawFeedbackLegend(drawInfo);

            // A whole rest sits three half-lines above the entry baseline, and every other length
            // one half-line.
            var restLinePosition = Length == CanvasEntryLength.Full ? 3 : 1;
            var restValue = CharMapper.MapRestToChar(Length);
            var restStr = restValue.ToString();
            var restStyle = StyleCache.GetStyle(EntryStyleCacheKey, drawInfo,
                () => new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Typeface = Container.SKResources.SKFontReader.GetBravura(),
                    Color = RestColor,
                    TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsEntryFontSize)
                });

            var width = restStyle.MeasureText(restStr);
            var dottedWidth = 0f;
            string dottedStr = null;
            SKPaint annotationStyle = null;

            // The overlay paint is a copy of the rest paint with only the colour changed, so its
            // font and size match exactly.
            if (AnnotationColor.HasValue)
            {
                annotationStyle = restStyle.Clone();
                annotationStyle.Color = AnnotationColor.Value;
            }

            var scaling = drawInfo.ScalingInfo;
            var dotSpacing = scaling.ScaleWithoutAdaption(2);

            if (NumberOfDots > 0)
            {
                var dottedValue = CharMapper.MapDotsToChar(NumberOfDots);
                dottedStr = dottedValue.ToString();
                // The gap before the dots is counted into the width, so the width matches
                // dottedXOffset below.
                dottedWidth = restStyle.MeasureText(dottedStr) + dotSpacing;
            }
            
            // With duration-based widths, the entry's width follows its note length instead of the
            // glyph, so dots do not widen it.
            if (Container.DurationBasedNoteWidthEnabled)
            {
                AbsoluteEntryWidth = scaling.ScaleWithHorizontalAdaption(GetNotePickerFormsWidth());
            }
            else
            {
                AbsoluteEntryWidth = width + dottedWidth;
            }

            if (!drawInfo.MeasureSizeOnly)
            {
                // The offset is negative because y grows downward, so this raises the glyph by
                // restLinePosition half-lines. Example: a whole rest gives FormsEntryYOffset minus
                // 3 half-lines.
                var yOffset = FormsEntryYOffset + -1 * restLinePosition * CanvasScoreLine.FormsHalflineHeight;
                RelativeY = scaling.ScaleWithoutAdaption(yOffset);
                var xOffset = drawInfo.TranslateX(0);
                var translatedYOffset = drawInfo.TranslateY(RelativeY);

                drawInfo.Canvas.DrawText(restStr, xOffset, translatedYOffset, restStyle);

                var dottedXOffset = xOffset + width + dotSpacing;

                if (dottedStr != null)
                {
                    drawInfo.Canvas.DrawText(dottedStr, dottedXOffset, translatedYOffset, restStyle);
                }

                // The annotation paint is drawn on top of the normal glyphs at the same positions,
                // which tints the rest and its dots.
                if (AnnotationColor.HasValue)
                {
                    drawInfo.Canvas.DrawText(restStr, xOffset, translatedYOffset, annotationStyle);

                    if (dottedStr != null)
                    {
                        drawInfo.Canvas.DrawText(dottedStr, dottedXOffset, translatedYOffset, annotationStyle);
                    }
                }
            }

            // RelativeY is assigned only in a full draw, so a measure-only pass reuses the value
            // from the last full draw.
            RelativeBallYAnchor = RelativeY - scaling.ScaleWithoutAdaption(8);

            return new Dimension(AbsoluteEntryWidth);
        }

        private void DrawFeedbackLegend(DrawInfo drawInfo)
        {
            if (!Container.FeedbackLegendEnabled)
            {
                return;
            }

            if (!Container.ShowFeedbackLegend)
            {
                return;
            }

            if (!IsAnnotated)
            {
                return;
            }

            string url;
            SKColor? drawCircleColor;

            // Only the exact DarkerGreen colour selects the check image, and any other annotation
            // colour selects the times image.
            url = AnnotationColor == Container.SKResources.SKColors.DarkerGreen
                ? LegendCheckFilename
                : LegendTimesFilename;
            drawCircleColor = AnnotationColor;

            // An annotated rest is expected to carry a colour, and a missing one stops drawing
            // with an exception rather than painting in a default colour.
            if (!drawCircleColor.HasValue)
            {
                throw new NullReferenceException("AnnotationColor must not be null if feedback is present");
            }

            // The same image file is passed for both image arguments.
            DrawFeedbackLegendCircles(drawInfo, url, url, drawCircleColor.GetValueOrDefault(), null);
        }

    }
}
