/*
 * Fixed double score values kept as static readonly fields, set once when the type is first used
 * and shared by every caller in the assembly.
 */
using System;
namespace Welrito.LiveFeedback.Lib.Intonation
{
    /// <summary>
    /// Internal, so code outside this assembly cannot read these scores.
    /// </summary>
    internal static class ConstantIntonationScores
    {
        public static readonly Double CorrectTone = 95.0;
        public static readonly Double GlideReduction = 87.5;

        public static readonly Double Vibrato = 80.0;
        public static readonly Double NoFreq = 0.01; //otherwise division zero
        public static readonly Double TooLow = 1.99; //otherwise ln negativ
        public static readonly Double TooHigh = 100.0;
        public static readonly Double TooSpread = 15.0;

    }
}
