/*
 * Feedback aggregates: the non-generic view exposes the overall score, optional per-aspect score
 * totals and the note count, while the generic one adds notes, resets, and computes scores from
 * session info.
 */
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib.Api
{
    public interface ILiveFeedback
    {
        double? RhythmScoreTotal { get; }
        double? IntonationScoreTotal { get; }
        double? TempoScoreTotal { get; }

        double OverallScoreTotal { get; }

        int NoteFeedbackCount { get; }
    }

    public interface ILiveFeedback<in TFeedback> : ILiveFeedback where TFeedback : INoteFeedback
    {
        void AddNoteFeedback(TFeedback noteFeedback);
        void Reset();
        void CalculateScores(WelritoSessionInfo sessionInfo);
    }
}
