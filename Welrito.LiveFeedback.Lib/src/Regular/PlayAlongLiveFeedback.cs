/*
 * Play-along mode fixes its scores at construction. Every override is empty, so the overall score
 * stays 100 and the rest stay null.
 */
using BeatSheetCreator.Services.BeatSheetAssesment;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;

namespace Welrito.LiveFeedback.Lib.Regular
{
    public class PlayAlongLiveFeedback : LiveFeedbackBase<RegularNoteFeedback>
    {
        public PlayAlongLiveFeedback()
        {
            RhythmScoreTotal = null;
            TempoScoreTotal = null;
            IntonationScoreTotal = null;
            // A full score regardless of how the user played.
            OverallScoreTotal = 100;
        }

        public override void AddNoteFeedback(RegularNoteFeedback noteFeedback)
        {
        }

        public override void Reset()
        {
        }

        public override void CalculateScores(WelritoSessionInfo sessionInfo)
        {
        }
    }
}
