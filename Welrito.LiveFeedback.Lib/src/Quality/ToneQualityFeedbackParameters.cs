namespace Welrito.LiveFeedback.Lib.Quality
{
    internal static class ToneQualityFeedbackParameters
    {
        // 50 cent is used as standard deviation, which is pretty high
        // quality correction should therefore be increased to 2, since it produced good results in tests
        // WARNING: This will penalize bad intonation heavily 
        public const double QualityCorrectionFactor = 2;
    }
}
