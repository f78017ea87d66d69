namespace Welrito.LiveFeedback.Lib.Intonation
{
    internal static class IntonationFeedbackParameters
    {
        public const double ToleranceGreen = 12.5;
        public const double ToleranceOrange = 25.0;
        public const double ToleranceRed = 50.0;
        public const double ExpBase = 1.02; // Lower value leads to slower punishment of higher cent values
        public const double MaxScore = 100;
        public const double MinScore = 0;
        /// <summary>
        /// A tuning change is suggested only when the median deviation is more than 10 cents either
        /// way.
        /// </summary>
        public const double InstrumentTuningSuggestionThresholdInCents = 10.0; // how many cent deviations are needed (absolute value) to suggest a new instrument tuning
    }
}
