/*
 * Aggregates per-note feedback into session totals. AddNoteFeedback takes one RegularNoteFeedback
 * at a time and reads the categories already set on it. For rhythm, intonation and stability it
 * keeps a running sum and count wherever the category is defined, and it also keeps the tuning
 * deviations of played notes. CalculateScores turns these into averages, a weighted overall score
 * and an optional instrument tuning suggestion. Reset clears the accumulators so the instance can
 * collect another run, while the published score properties keep their values until the next
 * CalculateScores.
 */
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.LiveFeedback.Lib.Stability;
using System;
using System.Collections.Generic;

namespace Welrito.LiveFeedback.Lib
{
    public class RegularLiveFeedback :
        LiveFeedbackBase<RegularNoteFeedback>
    {
        private static readonly Logger Logger;
        /// <summary>
        /// Base frequency that the tuning recommendation is scaled from.
        /// </summary>
        private readonly double instrumentTuning;
        /// <summary>
        /// Filled only from notes whose intonation is defined and that were actually played; its
        /// median drives the tuning suggestion.
        /// </summary>
        private readonly List<double> tuningDeviationsInCent = new List<double>();

        //number of note feedbacks
        private int nMale, nFemale, nRhythm;
        //sum of scores for final score allocation
        private double sumRhythm, sumMale, sumFemale;

        static RegularLiveFeedback()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        public double? StabilityScoreTotal { get; private set; }

        /// <summary>
        /// The suggested instrument tuning in Hz; null when the median deviation stays within the
        /// tolerance.
        /// </summary>
        public double? RecommendedInstrumentTuning { get; private set; }

        public RegularLiveFeedback(double instrumentTuning)
        {
            this.instrumentTuning = instrumentTuning;
        }

        /// <summary>
        /// Every note raises NoteFeedbackCount, but a score enters its average only when its
        /// category isn't Undefined, so silent or failed notes don't pull the averages down.
        /// </summary>
        public override void AddNoteFeedback(RegularNoteFeedback noteFeedback)
        {
            NoteFeedbackCount++;

            if (noteFeedback.RhythmFeedback.FeedbackCategory != RhythmFeedbackCategory.Undefined)
            {
                sumRhythm += noteFeedback.RhythmFeedback.Score;
                nRhythm++;
            }

            if (noteFeedback.IntonationFeedback.FeedbackCategory != IntonationFeedbackCategory.Undefined)
            {
                sumFemale += noteFeedback.IntonationFeedback.Score;
                nFemale++;
            }

            if (noteFeedback.StabilityFeedback.FeedbackCategory != StabilityFeedbackCategory.Undefined)
            {
                sumMale += noteFeedback.StabilityFeedback.Score;
                nMale++;
            }

            if (noteFeedback.IntonationFeedback.FeedbackCategory != IntonationFeedbackCategory.Undefined &&
                noteFeedback.WasTonePlayed)
            {
                tuningDeviationsInCent.Add(noteFeedback.IntonationFeedback.InstrumentTuningDeviationInCent);
            }
        }

        public override void Reset()
        {
            NoteFeedbackCount = 0;

            sumRhythm = 0;
            sumFemale = 0;
            sumMale = 0;

            nRhythm = 0;
            nFemale = 0;
            nMale = 0;

            tuningDeviationsInCent.Clear();
        }

        public override void CalculateScores(WelritoSessionInfo sessionInfo)
        {
            try
            {
                // A dimension with no defined notes averages to 0 rather than dividing by zero,
                // and it still takes part in the weighted mean below.
                RhythmScoreTotal = nRhythm > 0 ? sumRhythm / nRhythm : 0;
                IntonationScoreTotal = nFemale > 0 ? sumFemale / nFemale : 0;
                StabilityScoreTotal = nMale > 0 ? sumMale / nMale : 0;

                // Weighted mean of the three averages, normalised by the weight sum; e.g. with
                // equal weights, rhythm 80, intonation 60 and stability 100 give 80.
                OverallScoreTotal =
                    (RhythmScoreTotal.Value * FeedbackProcessorConstants.RhythmScoreWeight +
                     IntonationScoreTotal.Value * FeedbackProcessorConstants.IntonationScoreWeight +
                     StabilityScoreTotal.Value * FeedbackProcessorConstants.StabilityScoreWeight) /
                    (FeedbackProcessorConstants.RhythmScoreWeight +
                     FeedbackProcessorConstants.IntonationScoreWeight +
                     FeedbackProcessorConstants.StabilityScoreWeight);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while calculating final feedback scores.");
                // Rethrown so callers see score failures, unlike the tuning step below, whose
                // errors are only logged.
                throw;
            }

            //tuning recommendation. non critical
            try
            {
                // Cleared first so that a failure or an in-tolerance median leaves no stale
                // suggestion from an earlier call.
                RecommendedInstrumentTuning = null;
                double medDeviationInTon = tuningDeviationsInCent.Median();

                if (Math.Abs(medDeviationInTon) > IntonationFeedbackConstants.InstrumentTuningSuggestionThresholdInCents)
                {
                    // Shifts the tuning on a logarithmic scale: a median deviation of one
                    // OctaveInCent doubles it, half of that multiplies it by the square root of
                    // two, and a negative deviation lowers it.
                    double newInstrumentTuning = instrumentTuning * Math.Pow(2, medDeviationInTon / FeedbackProcessorConstants.OctaveInCent);
                    RecommendedInstrumentTuning = newInstrumentTuning;
                }
            }
            catch (Exception e)
            {
                Logger.Debug(e, "Could not calculate tuning recommendation.");
            }
        }
    }
}
