/*
 * Converts between frequencies, MIDI note numbers and score notes (octave, letter, alteration),
 * with note 69 as the reference note whose frequency equals the tuning value.
 */
using System;

namespace Welrito.LiveFeedback.Lib.Helper
{
    public static class MidiUtil
    {
        private const int MidiBase = 69;
        private const int BaseOfMidiOctave = 9;
        /// <summary>
        /// A letter's first index is its semitone offset above C (D 2, A 9), since IndexOf returns
        /// the first match; the repeated letters fill the sharp slots.
        /// </summary>
        private static readonly char[] Steps =
            {'C', 'C', 'D', 'D', 'E', 'F', 'F', 'G', 'G', 'A', 'A', 'B'};

        public static int GetNearestMidiNoteFromPitch(double pitch, double tuning)
        {
            // Pitch is floored at 1 so the logarithm never gets zero; pitch 880 at tuning 440
            // gives 12·1+69=81.
            return (int) Math.Round(12 * Math.Log(Math.Max(pitch, 1) / tuning, 2)
                                    + MidiBase);
        }

        public static double GetFrequencyFromMidiNote(int midiNote, double tuning)
        {
            return Math.Pow(2, (midiNote - MidiBase) / 12d) * tuning;
        }

        public static int MapScoreNoteToMidiNumber(int octave, char step, int alter, int instrumentTransposition)
        {
            var stepIndex = Array.IndexOf(Steps, step);
            if (stepIndex == -1)
                throw new ArgumentException("Error while mapping note to midi number.");

            // Octave 4, 'A', no alteration or transposition: 69+0+9-9=69.
            return MidiBase + (octave - 4) * 12 + stepIndex - BaseOfMidiOctave + alter + instrumentTransposition;
        }
    }
}
