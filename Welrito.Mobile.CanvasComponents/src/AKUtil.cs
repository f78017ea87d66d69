/*
 * Maps parsed clef values onto the canvas Clef type and turns a note's octave and letter step into
 * an integer staff position for a given clef.
 */
using System;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;
using Welrito.ScoresParser.Lib.Domain;

namespace Welrito.Mobile.CanvasComponents
{
    public static class AKUtil
    {
        public static Clef MapClef(this ClefInfo clefInfo)
        {
            // Any unlisted value falls back to Treble.
            switch (clefInfo)
            {
                case ClefInfo.Treble:
                    return Clef.Treble;
                case ClefInfo.Bass:
                    return Clef.Bass;
                default:
                    return Clef.Treble;
            }
        }

        public static int GetScorePosition(int octave, char step, Clef clef)
        {
            int index = Array.IndexOf(new[] {'C', 'D', 'E', 'F', 'G', 'A', 'B'}, step);
            // Seven diatonic steps per octave, counted from octave 4: A4 gives 0*7 + 5 - 5 = 0,
            // and C4 gives -5.
            int pos = (octave - 4) * 7 + index - 5;
            switch (clef)
            {
                case Clef.Treble:
                    return pos;
                case Clef.Bass:
                    // Bass shifts the treble result up by 12 steps, so A4 becomes 12.
                    return pos + 12;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
