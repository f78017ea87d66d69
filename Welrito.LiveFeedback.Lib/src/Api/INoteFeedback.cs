/*
 * Per-note feedback holding intonation and rhythm results, a played flag, and score calculation.
 */
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib.Api
{
    public interface INoteFeedback
    {
        IntonationFeedback IntonationFeedback { get; }
        RhythmFeedback RhythmFeedback { get; }

        bool WasTonePlayed { get; set; }

        void CalculateScores();
    }
}
