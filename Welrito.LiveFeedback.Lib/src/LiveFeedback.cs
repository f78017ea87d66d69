/*
 * Collects per-note feedback as running sums and counts, one pair per category, and turns them
 * into averages and a weighted overall score only when CalculateScores runs. The feedback
 * processor calls Reset when a session starts and AddNoteFeedback once for each scored note, and
 * it calls CalculateScores after the last note. Between those calls the public totals keep their
 * earlier values. Reset clears the sums, counts and cent deviations, but it leaves the totals and
 * the tuning recommendation as they were.
 */
using System;
using System.Collections.Generic;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Quality;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib
{
    /// <summary>
    /// Adds up the per-note scores into overall totals and works out a suggested instrument tuning.
    /// </summary>
    public class LiveFeedback
    {

        /// <summary>
        /// Base pitch that the recommended tuning is scaled from.
        /// </summary>
        private readonly double _instrumentTuning;

        /// <summary>
        /// Counts every added note, including rests and notes whose categories are all Undefined.
        /// The feedback processor compares this count with the number of notes to tell when the
        /// piece is finished.
        /// </summary>
        private int _noteFeedbackCount;
        
        /// <summary>
        /// Each category keeps its own count, so each average divides only by the notes that gave a
        /// score for that category.
        /// </summary>
        private int _rhythmFeedbackCount;
        private int _intonationFeedbackCount;
        private int _toneQualityFeedbackCount;

        private double _rhythmScoreSum;
        private double _intonationScoreSum;
        private double _toneQualityScoreSum;
        /// <summary>
        /// Holds deviations only from notes with defined intonation on which a tone was played.
        /// </summary>
        private readonly List<double> _instrumentTuningDeviationsInCent = new List<double>();
        /// <summary>
        /// Set only by CalculateScores, so it stays at its old value until that is called again.
        /// </summary>
        public double RhythmScoreTotal { get; set; }

        public double IntonationScoreTotal { get; set; }

        public double ToneQualityScoreTotal { get; set; }

        public double OverallScoreTotal { get; set; }
        
        public int NoteFeedbackCount
        {
            get { return _noteFeedbackCount; }
        }

        public bool IsInstrumentTuningAdjustmentRecommended { get; private set; }

        public double RecommendedInstrumentTuning { get; private set; }
        
        public LiveFeedback(double instrumentTuning)
        {
            _instrumentTuning = instrumentTuning;
        }

        public void AddNoteFeedback(NoteFeedback noteFeedback, bool isTargetRest)
        {
            // Every note is counted, but rests add nothing to the rhythm or tone quality sums.
            _noteFeedbackCount++;
            // Undefined intonation is left out of both the sum and the count, so it does not pull
            // the average down.
            if (noteFeedback.IntonationFeedback.FeedbackCategory != IntonationFeedbackCategory.Undefined)
            {
                _intonationScoreSum += noteFeedback.IntonationFeedback.Score;
                _intonationFeedbackCount++;
                if (noteFeedback.WasTonePlayed)
                {
                    _instrumentTuningDeviationsInCent.Add(noteFeedback.IntonationFeedback.InstrumentTuningDeviationInCent);
                }
            }
            if (noteFeedback.RhythmFeedback.FeedbackCategory != RhythmFeedbackCategory.Undefined)
            {
                if (!isTargetRest)
                {
                    _rhythmScoreSum += noteFeedback.RhythmFeedback.Score;
                    _rhythmFeedbackCount++;
                }
            }
            if (noteFeedback.ToneQualityFeedback.FeedbackCategory != ToneQualityFeedbackCategory.Undefined)
            {
                if (!isTargetRest)
                {
                    // A note with no tone played still adds to the tone quality count, so its
                    // score counts as zero in the average.
                    if (noteFeedback.WasTonePlayed)
                    {
                        _toneQualityScoreSum += noteFeedback.ToneQualityFeedback.Score;
                    }
                    _toneQualityFeedbackCount++;
                }
            }
        }

        public void Reset()
        {
            _noteFeedbackCount = 0;
            _rhythmScoreSum = 0;
            _intonationScoreSum = 0;
            _toneQualityScoreSum = 0;
            _rhythmFeedbackCount = 0;
            _intonationFeedbackCount = 0;
            _toneQualityFeedbackCount = 0;
            _instrumentTuningDeviationsInCent.Clear();
        }

        public void CalculateScores()
        {
            // If a category has no counted notes, its average is 0 rather than a division by zero.
            RhythmScoreTotal = _rhythmFeedbackCount > 0 ? _rhythmScoreSum/ _rhythmFeedbackCount : 0;
            IntonationScoreTotal = _intonationFeedbackCount > 0 ? _intonationScoreSum / _intonationFeedbackCount : 0;
            ToneQualityScoreTotal = _toneQualityFeedbackCount > 0 ? _toneQualityScoreSum / _toneQualityFeedbackCount : 0;
            // Rhythm and intonation each weigh 40 percent and tone quality 20 percent. Example:
            // scores of 80, 90 and 50 give 78.
            OverallScoreTotal = (RhythmScoreTotal * 40 + IntonationScoreTotal * 40 + ToneQualityScoreTotal * 20) / 100;

            // Taking the median means a few notes far out of tune do not move the suggestion much.
            var instrumentTuningSuggestionInCent = VectorProcessor.Median(_instrumentTuningDeviationsInCent);
            // The median cent offset is turned into a frequency ratio. Example: +10 cents on 440
            // Hz gives about 442.5 Hz.
            RecommendedInstrumentTuning = _instrumentTuning * Math.Pow(2, instrumentTuningSuggestionInCent / 1200);
            // The tuning is always recalculated, but an adjustment is flagged only when the median
            // offset is beyond the threshold, whether sharp or flat.
            if (Math.Abs(instrumentTuningSuggestionInCent) > IntonationFeedbackParameters.InstrumentTuningSuggestionThresholdInCents)
            {
                IsInstrumentTuningAdjustmentRecommended = true;
            }
            else
            {
                IsInstrumentTuningAdjustmentRecommended = false;
            }
        }
    }
}
