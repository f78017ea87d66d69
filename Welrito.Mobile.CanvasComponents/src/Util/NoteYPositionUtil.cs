/*
 * Converts a MIDI pitch difference into diatonic staff steps at seven steps per twelve semitones.
 */
using System;

namespace Welrito.Mobile.CanvasComponents.Util
{
    public static class NoteYPositionUtil
    {
        private const int StepsPerOctave = 7;
        private const int MidisPerOctave = 12;
        private const float StepsPerMidi = (float) StepsPerOctave / MidisPerOctave;

        public static int CalculateNoteHintStepsDistance(int midiNote, int targetMidiNote)
        {
            // For example, 64 against 60 gives 4·7/12 ≈ 2.33, which rounds to 2.
            return (int) MathF.Round((midiNote - targetMidiNote) * StepsPerMidi);
        }
    }
}
