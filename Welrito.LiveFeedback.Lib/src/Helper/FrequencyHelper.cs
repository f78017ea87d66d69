/*
 * Converts between frequencies and MIDI note numbers in 12-tone equal temperament, with tuning as
 * the frequency of MIDI note 69.
 */
using System;

namespace Welrito.LiveFeedback.Lib.Helper
{
    public static class FrequencyHelper
    {
        private const int ConcertPitchMidiNumber = 69;
        
        public static int GetNearestMidiNoteFromPitch(double pitch, double tuning)
        {
            // Example: 261.63 Hz at tuning 440 gives 12 * log2(0.5946) + 69 = -9 + 69 = 60.
            // Pitches below 1 are clamped to 1 so the logarithm stays finite.
            return (int)Math.Round(12 * Math.Log(Math.Max(pitch,1)/tuning, 2) + ConcertPitchMidiNumber);
        }
        
        public static double GetFrequencyFromMidiNote(int midiNote, double tuning)
        {
            // The inverse of the above: MIDI 60 at 440 gives 2^(-9/12) * 440, which is about
            // 261.63 Hz; dividing by 12.0 keeps the exponent fractional.
            return Math.Pow(2, (midiNote - ConcertPitchMidiNumber)/12.0) * tuning;
        }
    }
}
