/*
 * Collects per-note rhythm results for a rhythm game session and turns them into session totals.
 * AddNoteFeedback keeps a running sum and count, Reset clears them between sessions, and
 * CalculateScores averages the sum and scales it by how close the played tempo came to the
 * assessment tempo. Intonation plays no part in these scores.
 */
using System;
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib.RhythmGame
{
    public class RhythmGameLiveFeedback : LiveFeedbackBase<RhythmGameNoteFeedback>
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private int _numberOfRhythmFeedbackScores = 0;
        private double _sumOfRhythmScores = 0.0;

        public override void AddNoteFeedback(RhythmGameNoteFeedback noteFeedback)
        {
            base.NoteFeedbackCount++;
            // Notes left Undefined, such as those whose calculation failed, still raise
            // NoteFeedbackCount but are kept out of the average.
            if (noteFeedback.RhythmFeedback.FeedbackCategory != RhythmFeedbackCategory.Undefined)
            {
                _sumOfRhythmScores += noteFeedback.RhythmFeedback.Score;
                _numberOfRhythmFeedbackScores++;
            }
        }

        public override void Reset()
        {
            base.NoteFeedbackCount = 0;
            _sumOfRhythmScores = 0.0;
            _numberOfRhythmFeedbackScores = 0;
        }

        /// <summary>
        /// Calculates score as average by dividing the reached score through the number of feedbacks.
        /// Maximum reachable score: 100 for all feedbacks.
        /// </summary>
        public override void CalculateScores(WelritoSessionInfo sessionInfo)
        {
            try
            {
                base.IntonationScoreTotal = null;
                // With no scored notes the total is 0.0 instead of a division by zero.
                base.RhythmScoreTotal =  _numberOfRhythmFeedbackScores > 0 ? _sumOfRhythmScores / _numberOfRhythmFeedbackScores : 0.0;

                // The ratio is capped at 1, so a faster tempo earns no bonus: Bpm 90 against
                // AssessmentBpm 120 gives 0.75 and a tempo score of 75.
                var tempoPerformance = Math.Min(((double)sessionInfo.Bpm) / sessionInfo.AssessmentBpm, 1.0);
                base.TempoScoreTotal = tempoPerformance * 100.0;

                // Rhythm average 80 at ratio 0.75 gives an overall score of 60.
                base.OverallScoreTotal = base.RhythmScoreTotal.Value * tempoPerformance;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error while calculating final feedback scores.");
                // The error is logged and then rethrown to the caller.
                throw;
            }
        }
    }
}
