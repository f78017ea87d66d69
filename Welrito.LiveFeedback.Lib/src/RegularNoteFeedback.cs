/*
 * Computes rhythm, intonation and stability feedback for one target note from a frame-wise vector
 * of estimated frequencies. CalculateScores cleans the vector, asks RhythmFeedback for candidate
 * regions and scores each candidate's intonation on a smoothed cent-deviation vector. It then
 * picks the candidate nearest the target onset that passes the intonation checks. Only that
 * candidate's slice of frames feeds the tuning deviation, the rhythm result and the
 * StabilityFeedback regression. Failures end in SetAllFeedbackCategoriesToUndefined instead of an
 * exception.
 */
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.LiveFeedback.Lib.Stability;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welrito.LiveFeedback.Lib
{
    public class RegularNoteFeedback : NoteFeedbackBase
    {
        private static readonly Logger Logger;

        //the vector that forms the basis for the calculation of the estimated frequencies
        private readonly List<double> estimatedFrequenciesCurrent;
        /// <summary>
        /// Stored by reference, so this property and the caller's list are the same object, already
        /// passed through the constructor's replacement.
        /// </summary>
        public List<double> EstimatedFrequenciesCurrent
        {
            get
            {
                return estimatedFrequenciesCurrent;
            }
        }

        //the corresponding target note onset and offset frame
        private readonly int targetOnset, targetOffset;

        //the target tone frequency of the current note
        private readonly double currentTargetFrequency;
        public double CurrentTargetFrequency
        {
            get
            {
                return currentTargetFrequency;
            }
        }

        //the target tone frequency of the previous note. needed to decide wether to apply relaxation on the note slice
        private readonly double previousTargetFrequency;

        //a reference to the user set session info.
        private readonly WelritoSessionInfo welritoSessionInfo;

        private FeedbackRegionCandidate finalCandidate;
        public FeedbackRegionCandidate FinalCandidate
        {
            get { return finalCandidate; }
            private set { finalCandidate = value; }
        }

        public StabilityFeedback StabilityFeedback { get; private set; }

        /// <summary>
        /// The replacement helper receives the caller's list itself, not a copy, before it is
        /// stored; RhythmFeedback gets the target frames here so its later candidate search uses
        /// the same bounds.
        /// </summary>
        public RegularNoteFeedback(
            List<double> estimatedFrequenciesCurrent,
            double currentTargetFrequency,
            double previousTargetFrequency,
            int targetOnset,
            int targetOffset,
            WelritoSessionInfo welritoSessionInfo)
        {
            //post-processing of input to estimate silences for input points. Improves robustness for basic plotting structures
            VectorProcessor.ReplaceVectorElements(estimatedFrequenciesCurrent, 0d, 1d);

            this.estimatedFrequenciesCurrent = estimatedFrequenciesCurrent;
            this.currentTargetFrequency = currentTargetFrequency;

            this.previousTargetFrequency = previousTargetFrequency;

            this.targetOnset = targetOnset;
            this.targetOffset = targetOffset;

            this.welritoSessionInfo = welritoSessionInfo;

            RhythmFeedback = new RhythmFeedback(targetOnset, targetOffset);
            IntonationFeedback = new IntonationFeedback();
            StabilityFeedback = new StabilityFeedback();
        }

        static RegularNoteFeedback()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Orders candidates by how far their estimated onset lies from the target onset; e.g. with
        /// target 20, onsets 18 and 23 give distances 2 and 3, so 18 sorts first.
        /// </summary>
        private int CandidateComparator(FeedbackRegionCandidate r1, FeedbackRegionCandidate r2)
        {
            return Math.Abs(r1.EstimatedOnset - targetOnset).CompareTo(Math.Abs(r2.EstimatedOnset - targetOnset));
        }

        public override void CalculateScores()
        {
            try
            {
                // Compares against 1, the same value the constructor passes as the replacement for
                // zeros.
                if (CurrentTargetFrequency == 1d)
                {
                    //silence -> no score to calculate
                    SetAllFeedbackCategoriesToUndefined();
                    return;
                }

                //whether the target tone is (nearly) the same as the one of the previous note
                bool withinToleranceOfTargetOnset = Math.Abs(CurrentTargetFrequency - previousTargetFrequency) < 1d;

                // ToArray copies first, so outlier replacement leaves the stored
                // EstimatedFrequenciesCurrent untouched.
                List<double> estimatedFrequenciesCurrent = EstimatedFrequenciesCurrent.ToArray().ReplaceSingleOutliers();
                List<FeedbackRegionCandidate> rhythmCandidates = RhythmFeedback.CalculateFeedbackCandidates(estimatedFrequenciesCurrent, targetOnset, targetOffset, withinToleranceOfTargetOnset);

                List<double> centVector = estimatedFrequenciesCurrent.CalculateCentDeviationVector(CurrentTargetFrequency);
                // Indexed below with the same candidate frames as the frequency vector, for both
                // intonation scoring and the stability slice.
                centVector = centVector.SmoothenVectorByMean(FeedbackProcessorConstants.CentSmoothingWindowSize);

                IntonationFeedback.EnrichFeedbackRegionCandidatesWithIntonationScore(centVector, rhythmCandidates, welritoSessionInfo.IntonationSensitivityFactor);

                // Must follow enrichment so that the filter below sees intonation categories;
                // List.Sort isn't stable, so candidates at equal distance may come in any order.
                rhythmCandidates.Sort(CandidateComparator);

                //not point annotation
                FinalCandidate = rhythmCandidates
                    .Where(candidate =>
                           candidate.IntonationFeedbackCategory != IntonationFeedbackCategory.Nok &&
                           candidate.IntonationFeedbackCategory != IntonationFeedbackCategory.Undefined &&
                           candidate.EstimatedOnset != candidate.EstimatedOffset)
                    .FirstOrDefault();

                if (FinalCandidate == null)
                {
                    //everything rejected. choose real first candidate.
                    FinalCandidate = rhythmCandidates[0];
                }

                // Inclusive slice: onset 10 and offset 14 take 5 frames; out-of-range bounds throw
                // into the outer catch.
                var finalEstimatedFrequenciesCurrent = estimatedFrequenciesCurrent.GetRange(FinalCandidate.EstimatedOnset, FinalCandidate.EstimatedOffset - FinalCandidate.EstimatedOnset + 1);

                var finalCentVectorOfCandidate = centVector.GetRange(FinalCandidate.EstimatedOnset, FinalCandidate.EstimatedOffset - FinalCandidate.EstimatedOnset + 1);

                if (finalEstimatedFrequenciesCurrent.Count == 0)
                {
                    SetAllFeedbackCategoriesToUndefined();
                    return;
                }

                // Set before stability so that the unplayed case there can force its score to 0.
                WasTonePlayed = VectorProcessor.WasTonePlayed(finalEstimatedFrequenciesCurrent);
                IntonationFeedback.FeedbackCategory = FinalCandidate.IntonationFeedbackCategory;
                IntonationFeedback.Score = FinalCandidate.IntonationScore;

                //tuning feedback
                try
                {
                    IntonationFeedback.CalculateInstrumentTuningDeviation(finalEstimatedFrequenciesCurrent, welritoSessionInfo.InstrumentPitch);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Error while calculating tuning deviation ({0})", FinalCandidate);
                    // Rethrown after logging the candidate; the outer catch then resets the
                    // categories, so the error is logged twice.
                    throw;
                }

                //rhythm feedback
                RhythmFeedback.CalculateFeedback(FinalCandidate, welritoSessionInfo, targetOnset);

                //stability feedback
                try
                {
                    StabilityFeedback.CalculateFeedback(finalCentVectorOfCandidate, WasTonePlayed, welritoSessionInfo.StabilitySensitivityFactor);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Error while calculating stability feedback ({0})", FinalCandidate);
                    throw;
                }
            }
            catch (Exception e)
            {
                SetAllFeedbackCategoriesToUndefined();
                Logger.Error(e, "Error while calculating note feedback.");
            }
        }
    }
}
