/*
 * Turns an octave, step letter and alteration into an equal-tempered frequency scaled from the
 * tune value and shifted by a fixed semitone offset.
 */
using System;

namespace Welrito.ScoresParser.Lib.Processing
{
    public class FrequencyCalculator
    {
        private static readonly char[] Scala =
            { 'C', 'C', 'D', 'D', 'E', 'F', 'F', 'G', 'G', 'A', 'A', 'B' };
        private static readonly int indexOfA = 9;
        private readonly double _tune;
        private readonly int _transposeOffset;

        public FrequencyCalculator(double tune, int transposeOffset)
        {
            _tune = tune;
            _transposeOffset = transposeOffset;
        }
        public double CalculateFrequency(int octave, char step, int alter)
        {
            var indexOfStep = Array.IndexOf(Scala, step);
            // The 58 terms cancel, so the exponent counts semitones from A in octave 4: A4 returns
            // _tune and A5 returns twice it. A step letter not in Scala gives index -1.
            var keyNumber = 58 + (octave - 4) * 12 + indexOfStep - indexOfA + alter + _transposeOffset;
            return _tune * Math.Pow(2, (keyNumber - 58) / 12.0);
        }
    }
}
