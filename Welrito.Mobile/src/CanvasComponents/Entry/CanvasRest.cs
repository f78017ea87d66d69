/*
 * Draws a rest at a fixed staff height, with optional dots and an annotation highlight, and
 * returns its width. The rest and dots are measured before any drawing, so the width and position
 * mark are produced even when the draw info only measures width. RelativeY is set only when
 * actually drawing.
 */
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Resources;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Entry
{

    public class CanvasRest : CanvasEntry
    {

        public CanvasRest(float musicXmlXPosition, CanvasEntryLength length, int numberOfDots, Notations notations, TimeModifications timeModifications) : base(musicXmlXPosition, length, numberOfDots, notations, timeModifications) { }

        protected override float InternalDraw(IDrawInfo drawInfo)
        {
            // Whole rests sit three FormsCoordinatesPerLine steps above FormsEntryYOffset, and
            // every other length sits one step above.
            var halftonesToBottomLine = CanvasEntryLength.WHOLE == this.Length ? 3 : 1;

            var restText = CharMapper.MapRestToChar(Length).ToString();
            var restStyle = StyleCache.GetStyle(StyleCacheKey.Rest, drawInfo, () => new SKPaint
            {
                IsAntialias = true,
                Typeface = SkFontReader.GetBravura(),
                Color = ColorLoader.Black.SKColor,
                TextSize = drawInfo.ScaleWithoutAdaption(55f)
            });
            float restWidth = restStyle.MeasureText(restText);

            var dotsWidth = 0.0f;
            string dots = null;
            SKPaint highlightStyle = null;
            if (AnnotationColor != null && ShowAnnotations)
            {
                highlightStyle = restStyle.Clone();
                highlightStyle.Color = AnnotationColor.Value;
            }

            var offsetBetweenEntrys = drawInfo.ScaleWithoutAdaption(2f);

            if (NumberOfDots > 0)
            {
                dots = CharMapper.MapDotsToChar(NumberOfDots).ToString();
                // dotsWidth includes the scaled 2-unit gap placed between the rest and the dots.
                dotsWidth = restStyle.MeasureText(dots) + offsetBetweenEntrys;
            }

            if (!drawInfo.CalculateWidthOnly)
            {
                var relativeY = FormsEntryYOffset + -1 * halftonesToBottomLine * CanvasMusicSheet.FormsCoordinatesPerLine;
                this.RelativeY = drawInfo.ScaleWithoutAdaption(relativeY);
                var absoluteX = drawInfo.TranslateX(0);
                var absoluteY = drawInfo.TranslateY(RelativeY);
                drawInfo.Canvas.DrawText(restText, absoluteX, absoluteY, restStyle);

                var xButPoint = absoluteX + restWidth + offsetBetweenEntrys;
                if (dots != null)
                {
                    drawInfo.Canvas.DrawText(dots, xButPoint, absoluteY, restStyle);
                }

                // The highlight draws the same rest and dots again, in the annotation colour, on
                // top of the black ones.
                if(AnnotationColor != null && ShowAnnotations)
                {
                    drawInfo.Canvas.DrawText(restText, absoluteX, absoluteY, highlightStyle);
                    if (dots != null)
                    {
                        drawInfo.Canvas.DrawText(dots, xButPoint, absoluteY, highlightStyle);
                    }
                }
            }

            // The position mark uses the rest glyph width alone, without dots.
            if (HasPositionMark)
            {
                DrawPositionMark(drawInfo, restWidth);
            }

            // Unlike CanvasNote, no trailing space is added, so AbsoluteEntryWidth equals the
            // returned value.
            var result = restWidth + dotsWidth;
            AbsoluteEntryWidth = result;
            return result;
        }

    }
}
