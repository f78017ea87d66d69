/*
 * Draws a rest glyph, and any dots after it, at the entry origin using the Bravura font. Drawing
 * is skipped entirely when drawInfo.MeasureSizeOnly is set.
 */
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Cache;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Entry = Welrito.Mobile.CanvasComponents.Entry;
using Util = Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Piano
{
    public class CanvasPianoRest : CanvasPianoEntry
    {
        private readonly SKColor _restColor;
        private readonly StyleCacheKey _styleCacheKey;

        public CanvasPianoRest(Entry.CanvasEntryLength length, int numberOfDots, Notations notations) : base(length, numberOfDots, notations)
        {
            _restColor = Color.Black.ToSKColor();
            _styleCacheKey = StyleCacheKey.Rest;
        }

        public void Draw(Util.DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet)
        {
            // A whole rest sits three half lines up, while other rests sit one half line up; this
            // sets restY below.
            var adjustLines = Length == Entry.CanvasEntryLength.Full ? 3 : 1;
            var restChar = CharMapper.MapRestToChar(Length).ToString();

            var restStyle = StyleCache.GetStyle(_styleCacheKey, drawInfo, 
                () =>
                {
                    return new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Typeface = scoreSheet.SKResources.SKFontReader.GetBravura(),
                        Color = _restColor,
                        TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsEntryFontSize) // font size
                    };
                });

            var restCharWidth = restStyle.MeasureText(restChar);
            string dotChar = null;
            var paddingX = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsDistanceBetweenEntryAndDots);

            if(NumberOfDots > 0)
            {
                dotChar = CharMapper.MapDotsToChar(NumberOfDots).ToString();
            }

            if(!drawInfo.MeasureSizeOnly)
            {
                var restY = FormsEntryYOffset + -1 * adjustLines * CanvasScoreLine.FormsHalflineHeight;
                // Unlike notes, RelativeY is set only when actually drawing, so a measure-only
                // pass leaves it unchanged.
                RelativeY = drawInfo.ScalingInfo.ScaleWithoutAdaption(restY);

                var x = drawInfo.TranslateX(0f);
                var y = drawInfo.TranslateY(RelativeY);
                drawInfo.Canvas.DrawText(restChar, x, y, restStyle);

                // Dots follow the rest glyph's measured width plus a small scaled gap.
                var dotX = x + restCharWidth + paddingX;
                if(dotChar != null)
                {
                    drawInfo.Canvas.DrawText(dotChar, dotX, y, restStyle);
                }
            }
        }
    }
}
