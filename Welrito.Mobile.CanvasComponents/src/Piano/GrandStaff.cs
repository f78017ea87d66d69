/*
 * Draws one stretch of a piano grand staff on a SkiaSharp canvas: a bracket glyph, vertical bar
 * lines, the treble and bass staff lines, and a translucent gray rectangle marking the playing
 * position. Draw calls these in a fixed order. DrawBarLines sets FormsMeasureWidth from the time
 * signature and returns the scaled x of the last bar line, and both staff lines then receive that
 * value. Bar line positions come from summing the 64th-note durations of voice 1 and voice 2
 * separately, and drawing throws if the two voices close a different number of measures. Sizes are
 * kept in unscaled Forms units and scaled only at draw time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MusicXml.Lib.Domain;
using NLog;
using SkiaSharp;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.ScoresParser.Lib.Domain;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using SKColors = SkiaSharp.SKColors;

namespace Welrito.Mobile.CanvasComponents.Piano
{
    public class GrandStaff
    {

        /// <summary>
        /// Vertical offset of the bass line below the treble line; it is also added to the bass
        /// line's height to give FormsHeight.
        /// </summary>
        private const float FormsLineDistance = 192;
        private const float FormsBarLineThickness = 1.5f;
        /// <summary>
        /// Serves both as the bracket glyph's text size and as the length of each bar line, so bar
        /// lines span the same height as the bracket.
        /// </summary>
        private const float FormsBracketFontSize = 256;
        private const float FormsLeftLinePadding = 30;

        private readonly GrandStaffLine _trebleLine;
        private readonly GrandStaffLine _bassLine;
        private readonly List<Note> _notes;
        private readonly BarInfo _barInfo;

        /// <summary>
        /// Width of one full measure in Forms units; it is set only inside DrawBarLines, so it
        /// reads 0 until Draw has run once.
        /// </summary>
        public float FormsMeasureWidth { get; private set; }

        public float FormsHeight => FormsLineDistance + _bassLine.FormsHeight;

        public GrandStaff(GrandStaffLine trebleLine, GrandStaffLine bassLine, List<Note> notes, BarInfo barInfo)
        {
            _trebleLine = trebleLine;
            _bassLine = bassLine;
            _notes = notes;
            _barInfo = barInfo;
        }

        public void Draw(DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet, float leftPadding)
        {
            DrawBracket(drawInfo, scoreSheet);
            // Must run before the lines are drawn, because its result (the scaled x of the last
            // bar line, or 0 when no measure closes) is passed to both lines.
            var xPosition = DrawBarLines(drawInfo);
            _trebleLine.Draw(drawInfo, scoreSheet, 0, FormsLeftLinePadding, xPosition);
            // The bass line is drawn FormsLineDistance lower than the treble line, with the same
            // left padding.
            _bassLine.Draw(drawInfo, scoreSheet, FormsLineDistance, FormsLeftLinePadding, xPosition);

            DrawPositionIndicator(drawInfo, leftPadding);
        }

        private void DrawPositionIndicator(DrawInfo drawInfo, float leftPadding)
        {
            var xPosition = drawInfo.ScalingInfo.ScaleWithoutAdaption(220);
            var boldIndicatorPadding = 5.0f;
            var boldIndicatorPaddingScaled = drawInfo.ScalingInfo.ScaleWithoutAdaption(boldIndicatorPadding);

            var boldIndicatorWidth = 35;
            var boldIndicatorHeight = 340;

            // Center notes vertically within the indicator
            var yPosition = drawInfo.ScalingInfo.ScaleWithoutAdaption((boldIndicatorHeight - FormsHeight)/2);

            // The rectangle starts 5 scaled units left of the scaled x 220. It is 35 wide and 340
            // tall. The caller's leftPadding is added as given, without scaling.
            drawInfo.Canvas.DrawRect(xPosition + leftPadding - boldIndicatorPaddingScaled,
                drawInfo.TranslateY(-yPosition),
                drawInfo.ScalingInfo.ScaleWithoutAdaption(boldIndicatorWidth),
                drawInfo.ScalingInfo.ScaleWithoutAdaption(boldIndicatorHeight),
                StyleCache.GetStyle(StyleCacheKey.PianoPositionIndicator, drawInfo, () =>
                    new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        IsStroke = false,
                        Color = SKColors.Gray.WithAlpha(80)
                    }));
        }

        /// <summary>
        /// Returns an unscaled x for each note whose running duration sum reaches a multiple of the
        /// measure length, so every closed measure gets one position. It throws when the time
        /// signature gives a measure length of 0.
        /// </summary>
        private List<float> GetBarLinePositions(List<Note> notes)
        {
            var typeDurationSum = GetTypeDurationSumOfTimeSignature();
            if (typeDurationSum == 0)
            {
                throw new Exception("Invalid measure duration");
            }

            var positions = new List<float>();
            var currentDurationSum = 0;
            var noteCounter = 0;
            foreach (var note in notes)
            {
                currentDurationSum += note.DurationIn64th;
                if (currentDurationSum % typeDurationSum == 0)
                {
                    // In 4/4 (64), four quarter notes of 16 give the sums 16, 32, 48 and 64, so
                    // only the fourth note adds 220 + width(64) - (width(16) - 20) / 2, shifting
                    // the line by half the closing note's width less 20.
                    positions.Add(220 +
                                  _trebleLine.GetNoteWidthFromTypeDuration(currentDurationSum) -
                                  (_trebleLine.GetNoteWidthFromTypeDuration(notes[noteCounter].DurationIn64th) - 20) / 2);
                }

                noteCounter++;
            }

            return positions;
        }

        private float DrawBarLines(DrawInfo drawInfo)
        {
            // Only voices 1 and 2 are measured; notes in any other voice play no part in bar
            // lines.
            var firstStaff = _notes.Where(n => n.Voice == 1).ToList();
            var secondStaff = _notes.Where(n => n.Voice == 2).ToList();

            var barlinePositions = GetBarLinePositions(firstStaff);
            var barlinePositionsPianoStaff = GetBarLinePositions(secondStaff);
            // The lists are paired by index below, so both voices must close the same number of
            // measures.
            if (barlinePositions.Count != barlinePositionsPianoStaff.Count)
            {
                throw new Exception("Invalid bar line position infos.");
            }

            FormsMeasureWidth = _trebleLine.GetNoteWidthFromTypeDuration(GetTypeDurationSumOfTimeSignature());

            var size = FormsBracketFontSize;
            var sizeScaled = drawInfo.ScalingInfo.ScaleWithoutAdaption(size);

            var barStyle = StyleCache.GetStyle(StyleCacheKey.PianoBarLine, drawInfo, () =>
                new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Color = Color.Black.ToSKColor(),
                    StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsBarLineThickness)
                });

            var positionX = 0f;
            for (int i = 0; i < barlinePositions.Count; i++)
            {
                // The later x of the two voices is used, so one line serves both staves.
                var tickPosition = barlinePositions[i] > barlinePositionsPianoStaff[i]
                    ? barlinePositions[i]
                    : barlinePositionsPianoStaff[i];

                positionX = drawInfo.ScalingInfo.ScaleWithoutAdaption(tickPosition);
                drawInfo.Canvas.DrawLine(drawInfo.TranslateX(positionX),
                                         drawInfo.TranslateY(0),
                                         drawInfo.TranslateX(positionX),
                                         drawInfo.TranslateY(sizeScaled),
                                         barStyle);
            }

            // Scaled but untranslated x of the last bar line drawn, or 0 when there were none.
            return positionX;
        }

        /// <summary>
        /// Gives the measure length in 64ths: a quarter is 16, a half 32 and an eighth 8, so 3/4
        /// gives 3 × 16 = 48 and 6/8 gives 6 × 8 = 48. Any other denominator yields 0, which
        /// GetBarLinePositions rejects.
        /// </summary>
        private int GetTypeDurationSumOfTimeSignature()
        {
            if (_barInfo.Denominator == 4)
            {
                return _barInfo.Numerator * 16;
            }

            if (_barInfo.Denominator == 2)
            {
                return _barInfo.Numerator * 32;
            }

            if (_barInfo.Denominator == 8)
            {
                return _barInfo.Numerator * 8;
            }

            return 0;
        }

        private void DrawBracket(DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet)
        {
            // The glyph is rendered with the Bravura typeface from the score sheet's font reader,
            // at the scaled FormsBracketFontSize.
            var fontStyle = StyleCache.GetStyle(StyleCacheKey.PianoBracket, drawInfo, () => new SKPaint
            {
                Typeface = scoreSheet.SKResources.SKFontReader.GetBravura(),
                TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsBracketFontSize),
                Color = Color.Black.ToSKColor()
            });

            const string bracket = "\uE000";

            var size = FormsBracketFontSize;
            var sizeScaled = drawInfo.ScalingInfo.ScaleWithoutAdaption(size);

            // The glyph sits at x 0 with its baseline at the scaled font size, the same y at which
            // the bar lines end.
            drawInfo.Canvas.DrawText(bracket, drawInfo.TranslateX(0), drawInfo.TranslateY(sizeScaled), fontStyle);
        }
    }
}
