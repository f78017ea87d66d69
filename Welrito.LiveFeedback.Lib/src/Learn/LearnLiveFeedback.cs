/*
 * Tallies learn-mode note feedback into a single intonation score. AddNoteFeedback counts every
 * feedback and every non-Nok one as correct; AddPart grows the total used as divisor, once per
 * completed part and once per repetition; RemoveLast undoes only the feedback count, not the
 * correct count.
 */
using System;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Intonation;

namespace Welrito.LiveFeedback.Lib.Learn
{
    public class LearnLiveFeedback : LiveFeedbackBase<LearnNoteFeedback>
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private const double MinPoints = 50;

        private int _correctNotesCount;
        private int _totalNotesCount;

        public override void AddNoteFeedback(LearnNoteFeedback noteFeedback)
        {
            NoteFeedbackCount++;
            if (noteFeedback.IntonationFeedback.FeedbackCategory != IntonationFeedbackCategory.Nok)
            {
                _correctNotesCount++;
            }
        }

        public void AddPart(int partLength)
        {
            _totalNotesCount += partLength;
        }

        public void RemoveLast(int count)
        {
            NoteFeedbackCount -= count;
        }

        public override void Reset()
        {
            NoteFeedbackCount = 0;
            _correctNotesCount = 0;
            _totalNotesCount = 0;
        }

        public override void CalculateScores(WelritoSessionInfo sessionInfo)
        {
            try
            {
                RhythmScoreTotal = null;
                TempoScoreTotal = null;
                // Rhythm and tempo stay null; the score is the correct share of the total, floored
                // at 50: 6 correct of 10 gives 60, 3 of 10 gives 50.
                IntonationScoreTotal = Math.Max((100.0 * _correctNotesCount) / _totalNotesCount, MinPoints);
                OverallScoreTotal = IntonationScoreTotal!.Value;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while calculating final feedback scores.");
                throw;
            }
        }
    }
}
