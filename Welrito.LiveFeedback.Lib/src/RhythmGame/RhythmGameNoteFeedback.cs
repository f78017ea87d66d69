/*
 * Rates the rhythm of a single note from how far its onset deviated. A new instance starts with
 * every category Undefined. CalculateScores fills in score and category and marks the note as
 * played, and on any error it sets the categories back to Undefined, so RhythmGameLiveFeedback
 * leaves the note out of its rhythm average.
 */
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;
using System;

namespace Welrito.LiveFeedback.Lib.RhythmGame
{
    public class RhythmGameNoteFeedback : NoteFeedbackBase
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly double _onsetDeviationInMilliseconds;
        private readonly double _rhythmSensitivityFactor;

        /// <summary>
        /// Used alone, this constructor leaves the deviation and sensitivity factor at 0.
        /// </summary>
        public RhythmGameNoteFeedback()
        {
            RhythmFeedback = new RhythmFeedback(0, 0);
            IntonationFeedback = new IntonationFeedback();

            SetAllFeedbackCategoriesToUndefined();
        }

        public RhythmGameNoteFeedback(double rhythmSensitivityFactor, double onsetDeviationInMilliseconds)
            : this()
        {
            _onsetDeviationInMilliseconds = onsetDeviationInMilliseconds;
            _rhythmSensitivityFactor = rhythmSensitivityFactor;
        }

        public override void CalculateScores()
        {
            try
            {
                // The score depends only on the size of the deviation; its sign is passed
                // separately when the category is chosen.
                RhythmFeedback.Score = RhythmFeedback.GetRhythmScoreFromOnsetDeviation(Math.Abs(_onsetDeviationInMilliseconds), _rhythmSensitivityFactor);
                RhythmFeedback.FeedbackCategory = RhythmFeedback.GetRhythmFeedbackCategoryFromScore(RhythmFeedback.Score, _onsetDeviationInMilliseconds < 0);
                IntonationFeedback.FeedbackCategory = IntonationFeedbackCategory.Ok; // intonation is ignored in this application
                WasTonePlayed = true;
            }
            catch(Exception ex)
            {
                // The exception is swallowed, and WasTonePlayed is not changed here.
                SetAllFeedbackCategoriesToUndefined();
                _logger.Error(ex, "Error while calculating note feedback.");
            }
        }
    }
}
