/*
 * Accumulates per-note results into session scores. AddNoteFeedback adds each note's intonation
 * and rhythm score to running sums and counts, skipping any whose category is Undefined.
 * CalculateScores turns those sums into averages scaled by tempo. Reset clears the running state
 * but leaves the totals from the last CalculateScores in place.
 */
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using System;
using System.Collections.Generic;
using NLog;

namespace Welrito.LiveFeedback.Lib.Regular
{
    public class RegularLiveFeedback : LiveFeedbackBase<RegularNoteFeedback>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds cent deviations of notes that have a defined intonation category and whose tone
        /// was played. It is filled only by AddNoteFeedback and emptied by Reset.
        /// </summary>
        private readonly List<double> _centDeviations = new List<double>();
        private readonly double _instrumentTuning;
        private int _intonationScoresCount;
        private int _rhythmScoresCount;
        private double _intonationScoresSum;
        private double _rhythmScoresSum;

        public RegularLiveFeedback(double instrumentTuning)
        {
            _instrumentTuning = instrumentTuning;
        }

        public override void AddNoteFeedback(RegularNoteFeedback noteFeedback)
        {
            // This counts every note, even when both categories are Undefined, so it can exceed
            // either score count.
            NoteFeedbackCount++;

            if (noteFeedback.IntonationFeedback.FeedbackCategory != Intonation.IntonationFeedbackCategory.Undefined)
            {
                _intonationScoresSum += noteFeedback.IntonationFeedback.Score;
                _intonationScoresCount++;

                if (noteFeedback.WasTonePlayed)
                {
                    _centDeviations.Add(noteFeedback.IntonationFeedback.InstrumentTuningDeviationInCent);
                }
            }

            if (noteFeedback.RhythmFeedback.FeedbackCategory != Rhythm.RhythmFeedbackCategory.Undefined)
            {
                _rhythmScoresSum += noteFeedback.RhythmFeedback.Score;
                _rhythmScoresCount++;
            }
        }

        public override void Reset()
        {
            NoteFeedbackCount = 0;

            _rhythmScoresSum = 0;
            _intonationScoresSum = 0;
            _rhythmScoresCount = 0;
            _intonationScoresCount = 0;
            _centDeviations.Clear();
        }

        public override void CalculateScores(WelritoSessionInfo sessionInfo)
        {

            try
            {
                // With no counted notes the total is 0 rather than a division by zero.
                IntonationScoreTotal = _intonationScoresCount > 0 ? _intonationScoresSum /_intonationScoresCount : 0;
                RhythmScoreTotal = _rhythmScoresCount > 0 ? _rhythmScoresSum / _rhythmScoresCount : 0;

                // Calculation of tempo feedback score
                double tempoFeedbackFactor = Math.Min((double) sessionInfo.Bpm/sessionInfo.AssessmentBpm, 1);
                // The factor is capped at 1, so playing faster than AssessmentBpm earns no bonus.
                // Bpm 90 against 120 gives 0.75 and a tempo score of 75, while 140 against 120
                // gives 100.
                TempoScoreTotal = tempoFeedbackFactor * 100;

                // The weighted mean of rhythm and intonation is scaled by the tempo factor. For
                // example, rhythm 80 and intonation 60 with equal weights give 70, and 70 times
                // 0.75 is 52.5.
                OverallScoreTotal = (RhythmScoreTotal.Value * FeedbackProcessorConstants.RhythmScoreWeight +
                                     IntonationScoreTotal.Value * FeedbackProcessorConstants.IntonationScoreWeight)
                                    / (FeedbackProcessorConstants.RhythmScoreWeight +
                                       FeedbackProcessorConstants.IntonationScoreWeight)
                                    * tempoFeedbackFactor;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while calculating final feedback scores.");
                throw;
            }
        }
    }
}
