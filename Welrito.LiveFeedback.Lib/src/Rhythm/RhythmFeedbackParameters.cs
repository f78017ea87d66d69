using System;

namespace Welrito.LiveFeedback.Lib.Rhythm
{

    internal static class RhythmFeedbackParameters
    {
        #region Parameters
        /// <summary>
        /// Defines the percentage value of the total number of notes a "green" labled deviation can have.
        /// VALUE BETWEEN 0.0 and 1.0
        /// </summary>
        public const double ToleranceGreenRelative = 0.3;

        /// <summary>
        /// Defines the percentage value of the total number of notes a "red" labled deviation can have.
        /// VALUE BETWEEN 0.0 and 1.0
        /// </summary>
        public const double ToleranceRedRelative = 0.5;

        /// <summary>
        /// False positives (when the user was playing, but no tone was detected) have an impact on the calculated feedback score.
        /// The penalty is defined here.
        /// </summary>
        public const double FalsePositivePenalty = 10;

        /// <summary>
        /// Score used when deviation is labeled green.
        /// </summary>
        public const double ScoreGreen = 100;

        /// <summary>
        /// Score used when deviation is labeled red.
        /// </summary>
        public const double ScoreRed = 50;

        public const int SdWindowSize = 7;

        /// <summary>
        /// One semitone in natural-log units, ln 2 / 12.
        /// </summary>
        private static readonly double SemiToneLog = (Math.Log(880) - Math.Log(440)) / 12;

        /// <summary>
        /// This determines whether a transient value (determined by calculating the standard deviation)
        /// is considered being a start or end of a tone. A lower value might lead to errors in recordings which contain vibrato (due to pitch modulation).
        /// However a too high value will reduce the sensitivity for faint/soft voices.
        /// E.g.: 
        /// Higher Values for Percussives, where due to hight micro timing deviations, the frequency measurements may not be that stable.
        /// </summary>
        public static readonly double SdLimitOn = SemiToneLog * 0.25;

        /// <summary>
        /// Set to the same value as the onset limit.
        /// </summary>
        public static readonly double SdLimitOff = SemiToneLog * 0.25;
        #endregion
    }
}
