/*
 * Holds the shared thresholds and limits that intonation feedback uses to grade scores, on a scale
 * up to MaxScore.
 */
namespace Welrito.LiveFeedback.Lib.Intonation
{
    static class IntonationFeedbackConstants
    {
        public static readonly double MinPointsForGreen = 95.0;
        /// <summary>
        /// Derived from the green threshold: 95.0 minus 7.5 gives 87.5.
        /// </summary>
        public static readonly double MinPointsForOrangeShift = MinPointsForGreen - 7.5;
        public static readonly double MinPointsForRedShift = 80.0;

        public static readonly double MinExpBase = 0.01;
        public static readonly double MaxExpBase = 1.99;

        public static readonly double MaxScore = 100.0;

        public static readonly double InstrumentTuningSuggestionThresholdInCents = 15d;
    }
}
