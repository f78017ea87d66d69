/*
 * Piano scoring ignores per-note feedback. CalculateScores derives the whole result from tempo
 * alone and clears rhythm and intonation.
 */
using System;
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Learn;

namespace Welrito.LiveFeedback.Lib.Piano
{
    public class PianoLiveFeedback : LiveFeedbackBase<LearnNoteFeedback>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public override void AddNoteFeedback(LearnNoteFeedback noteFeedback)
        {
        }

        public override void Reset()
        {
        }

        public override void CalculateScores(WelritoSessionInfo sessionInfo)
        {
            try
            {
                RhythmScoreTotal = null;
                IntonationScoreTotal = null;
                
                // The ratio of played to assessment BPM is capped at 1. For example, 90/120 gives
                // 0.75, so 75 points; 140/120 caps to 1, so 100 points.
                var bpmScore = Math.Min((double)sessionInfo.Bpm / sessionInfo.AssessmentBpm, 1);
                
                TempoScoreTotal = bpmScore * 100;
                OverallScoreTotal = TempoScoreTotal.Value;
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Error while calculating final feedback scores.");
                // Rethrows after logging so callers still see the failure with its original stack.
                throw;
            }
        }
    }
}
