/*
 * Scores intonation only. AddNoteFeedback keeps a running count and sum, CalculateScores turns
 * them into a floored average, and Reset clears both so a new run starts from zero.
 */
using System;
using NLog;
using BeatSheetCreator.Services.BeatSheetAssesment;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.RegularAssesment;

namespace Welrito.LiveFeedback.Lib.Regular
{
    public class RegularNonBlockingLiveFeedback : LiveFeedbackBase<RegularNoteFeedback>
    {
	    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Paired with NoteFeedbackCount, and only meaningful when both are reset together.
        /// </summary>
        private double _intonationScoreSum;

        private const double MinPoints = 50;

        public override void AddNoteFeedback(RegularNoteFeedback noteFeedback)
        {
            // The count is incremented before the score is read, so if IntonationFeedback is null
            // the count has already moved while the sum has not.
            NoteFeedbackCount++;
            _intonationScoreSum += noteFeedback.IntonationFeedback.Score;
        }

        public override void Reset()
        {
            NoteFeedbackCount = 0;
            _intonationScoreSum = 0;
        }

        public override void CalculateScores(WelritoSessionInfo sessionInfo)
        {
            try
            {
                RhythmScoreTotal = null;
                TempoScoreTotal = null;
                // Floors the average at 50, e.g. notes scoring 20 and 40 give 30, reported as 50.
                // With no feedback, the average counts as 0 and is reported as 50.
                IntonationScoreTotal = Math.Max(NoteFeedbackCount > 0 ? _intonationScoreSum / NoteFeedbackCount : 0, MinPoints);

                // Overall mirrors intonation because rhythm and tempo are not reported in this
                // mode.
                OverallScoreTotal = IntonationScoreTotal.Value;
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Error while calculating final feedback scores.");
                throw;
            }
        }
    }
}
