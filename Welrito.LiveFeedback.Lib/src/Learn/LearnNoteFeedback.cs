/*
 * Scores a single played note in learn mode. Rhythm is set to full score with an Ok category, and
 * intonation is graded from the cent deviation between the recorded frequency and the target
 * note's frequency. Any exception during scoring resets every category to undefined and logs the
 * error.
 */
using System;
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib.Learn
{
    public class LearnNoteFeedback : NoteFeedbackBase
    {
        private readonly NoteInfo _currentTargetNoteInfo;
        private readonly double _recordedFrequency;
        private readonly WelritoSessionInfo _welritoSessionInfo;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public LearnNoteFeedback()
        {
            RhythmFeedback = new RhythmFeedback(0, 0);
            IntonationFeedback = new IntonationFeedback();

            SetAllFeedbackCategoriesToUndefined();
        }

        /// <summary>
        /// Chains to the parameterless constructor so both feedback objects exist and start
        /// undefined before the inputs are stored.
        /// </summary>
        public LearnNoteFeedback(WelritoSessionInfo welritoSessionInfo, NoteInfo currentTargetNoteInfo, double recordedFrequency) : this()
        {
            _welritoSessionInfo = welritoSessionInfo;
            _currentTargetNoteInfo = currentTargetNoteInfo;
            _recordedFrequency = recordedFrequency;
        }


        public override void CalculateScores()
        {
            try
            {
                //--- RHYTHM
                RhythmFeedback.Score = 100;
                RhythmFeedback.FeedbackCategory = RhythmFeedbackCategory.Ok;

                //--- INTONATION

                var deviationInCents = 1200d * Math.Log(_recordedFrequency / _currentTargetNoteInfo.Frequency, 2d);
                // The deviation above is 1200 times the base-2 log of the frequency ratio, so 880
                // Hz against a 440 Hz target gives 1200 cents. Only its absolute value is scored.
                IntonationFeedback.Score = IntonationFeedback.GetIntonationScoreFromDeviation(Math.Abs(deviationInCents), _welritoSessionInfo.IntonationSensitivityFactor);
                // The sign is passed separately and is true when the recorded note is below the
                // target.
                IntonationFeedback.FeedbackCategory = IntonationFeedback.GetIntonationFeedbackCategoryFromScore(IntonationFeedback.Score, deviationInCents < 0);
            }
            catch (Exception e)
            {
                SetAllFeedbackCategoriesToUndefined();
                Logger.Error(e, "Error while calculating note feedback.");
            }
        }
    }
}
