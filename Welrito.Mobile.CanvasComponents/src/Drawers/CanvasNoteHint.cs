/*
 * Draws a rotating oval hint beside a position indicator line, placed vertically on the staff by
 * the pitch of a hinted note. The constructor fixes the clef and an instrument transposition.
 * GetLineOffset subtracts the transposition from both MIDI notes, and MapToGeneralNoteIndex turns
 * the resulting semitone distances into staff steps through NoteIndexMap. Draw then scales that
 * offset, rotates the canvas around the hint centre according to elapsed time, and paints a white
 * filled oval plus a white stroked oval with a violet drop shadow.
 */
using System.Collections.Generic;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public class CanvasNoteHint
    {
        /// <summary>
        /// Maps a semitone remainder in -11..11 to a step count within a seven-step octave. The
        /// negative keys cover notes below the reference, since C# remainders keep the dividend's
        /// sign.
        /// </summary>
        private static readonly Dictionary<int, int> NoteIndexMap;
        private const int PercentPerSecond = 250;

        static CanvasNoteHint()
        {
            NoteIndexMap = new Dictionary<int, int>
            {
                {0, 0},
                {1, 1},
                {2, 1},
                {3, 2},
                {4, 3},
                {5, 3},
                {6, 4},
                {7, 4},
                {8, 5},
                {9, 6},
                {10, 6},
                {11, 7},
                {-1, -1},
                {-2, -1},
                {-3, -2},
                {-4, -2},
                {-5, -3},
                {-6, -4},
                {-7, -4},
                {-8, -5},
                {-9, -5},
                {-10, -6},
                {-11, -7},
            };
        }

        private readonly ISKResources _skResources;

        private readonly int _instrumentTransposition;
        private readonly Clef _clef;

        public CanvasNoteHint(ISKResources skResources, int instrumentTransposition, Clef clef)
        {
            _skResources = skResources;
            _instrumentTransposition = instrumentTransposition;
            _clef = clef;
        }

        public void Draw(DrawInfo drawInfo, int noteHintMidiNote, int targetMidiNote, CanvasPositionIndicatorLine indicatorLine, float elapsedTime)
        {
            var indicatorLineEnd = indicatorLine.RelativeXDrawPoint + indicatorLine.WidthExtension;
            var hintSymbolWidth = 7.5f;
            var hintSymbolHeight = 8;

            var scaling = drawInfo.ScalingInfo;
            // The hint sits just right of the indicator line end, half of seven scaled units
            // further on.
            var xOffset = indicatorLineEnd + scaling.ScaleWithoutAdaption(7) / 2;
            var yOffset = scaling.ScaleWithoutAdaption(GetLineOffset(noteHintMidiNote, targetMidiNote));
            var translatedPoint = drawInfo.Translate(xOffset, yOffset);

            // The angle makes one full turn every PercentPerSecond units of elapsed time. For
            // example, 625 gives 625 % 250 = 125, then 125 / 250 = 0.5, which is 180 degrees.
            var timeRounded = elapsedTime % PercentPerSecond;
            var reduced = timeRounded / PercentPerSecond;

            // Save and Restore keep the rotation from affecting later drawing on the shared
            // canvas.
            drawInfo.Canvas.Save();
            var degrees = reduced * 360;
            drawInfo.Canvas.RotateDegrees((float) degrees, translatedPoint.X, translatedPoint.Y);
            drawInfo.Canvas.DrawOval(translatedPoint, new SKSize(scaling.ScaleWithoutAdaption(hintSymbolWidth), scaling.ScaleWithoutAdaption(hintSymbolHeight + 0.5f)),
                StyleCache.GetStyle(StyleCacheKey.NoteHint, drawInfo, () => new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Color = _skResources.SKColors.White,
                    Style = SKPaintStyle.Fill
                }));

            // Drawn over the filled oval with the same centre and size: a white outline whose drop
            // shadow gives the violet glow.
            drawInfo.Canvas.DrawOval(translatedPoint, new SKSize(scaling.ScaleWithoutAdaption(hintSymbolWidth), scaling.ScaleWithoutAdaption(hintSymbolHeight + 0.5f)),
                StyleCache.GetStyle(StyleCacheKey.NoteHintShadow, drawInfo, () => new SKPaint
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Color = _skResources.SKColors.White,
                    Style = SKPaintStyle.Stroke,
                    StrokeWidth = scaling.ScaleWithoutAdaption(4),
                    ImageFilter = SKImageFilter.CreateDropShadow(scaling.ScaleWithoutAdaption(0), scaling.ScaleWithoutAdaption(0), scaling.ScaleWithoutAdaption(3.5f), scaling.ScaleWithoutAdaption(2), _skResources.SKColors.ColorViolet, null)
                }));
            drawInfo.Canvas.Restore();
        }

        /// <summary>
        /// The octave part and the remainder both truncate toward zero. Example: 14 gives 1 * 7 +
        /// map[2] = 8, and -13 gives -1 * 7 + map[-1] = -8. Every int yields a remainder that
        /// NoteIndexMap contains.
        /// </summary>
        private static int MapToGeneralNoteIndex(int noteIndex)
        {
            var octaveIndex = noteIndex / 12;
            var baseValue = noteIndex % 12;

            return octaveIndex * 7 + NoteIndexMap[baseValue];
        }

        private float GetLineOffset(int noteHintMidiNote, int targetMidiNote)
        {
            float linePosFacit = CanvasScoreLine.FormsHalflineHeight;

            // Treble clef uses the reference value 69 and a base offset of five half-lines, while
            // bass clef uses 57 with no base offset.
            float c4LineXOffset = 5 * CanvasScoreLine.FormsHalflineHeight;
            int c4Value = 69;

            if (_clef == Clef.Bass)
            {
                c4LineXOffset = 0;
                c4Value = 57;
            }

            var noteIndex = noteHintMidiNote - c4Value - _instrumentTransposition;
            var noteIndex2 = targetMidiNote - c4Value - _instrumentTransposition;

            var mappedIndex1 = MapToGeneralNoteIndex(noteIndex);
            var mappedIndex2 = MapToGeneralNoteIndex(noteIndex2);

            // When both notes fall on the same staff step, the hint is moved one step toward its
            // real pitch. It goes one step lower (larger y) if it is below the target and one
            // higher if above, and equal notes stay put.
            if (mappedIndex1 == mappedIndex2)
            {
                if (noteHintMidiNote < targetMidiNote)
                {
                    mappedIndex1--;
                }
                else if (noteHintMidiNote > targetMidiNote)
                {
                    mappedIndex1++;
                }
            }

            // Higher steps give smaller y, so the result is measured upward from the base offset.
            // Example in treble with no transposition: a hint of 71 gives index 2, which is step
            // 1, so the offset is 5h - 1h = 4h for half-line height h.
            var yOffset = c4LineXOffset - mappedIndex1 * linePosFacit;

            return yOffset;
        }
    }
}
