/*
 * Scores one target note from its estimated pitch track. CalculateScores smooths the frequencies
 * and asks RhythmFeedback for candidate regions. IntonationFeedback then scores each region from a
 * smoothed cent-deviation vector. The method keeps the candidate nearest the target onset,
 * preferring one with a usable intonation category. That region fills the intonation score, tuning
 * deviation and rhythm feedback that RegularLiveFeedback.AddNoteFeedback later reads. If there is
 * no target tone, or any step fails, every category becomes Undefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;
using static Welrito.LiveFeedback.Lib.Intonation.IntonationFeedbackCategory;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib.Regular
{
    public class RegularNoteFeedback : NoteFeedbackBase
    {
        private readonly List<double> _estimatedFrequenciesCurrent;
        private FeedbackRegionCandidate _finalCandidate;
        
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly int _targetEndingTime;
        private readonly int _targetStartingTime;
        private readonly double _previousTargetFrequency;
        private readonly WelritoSessionInfo _welritoSessionInfo;

        public RegularNoteFeedback(List<double> estimatedFrequenciesCurrent, double currentTargetFrequency,
            double previousTargetFrequency, int targetOnset, int targetOffset, WelritoSessionInfo welritoSessionInfo)
        {
            VectorProcessor.ReplaceVectorElements(estimatedFrequenciesCurrent, 0, 1);
            // The caller's list is kept by reference rather than copied, and
            // EstimatedFrequenciesCurrent exposes that same list.
            _estimatedFrequenciesCurrent = estimatedFrequenciesCurrent;
            CurrentTargetFrequency = currentTargetFrequency;
            _previousTargetFrequency = previousTargetFrequency;
            _targetStartingTime = targetOnset;
            _targetEndingTime = targetOffset;
            _welritoSessionInfo = welritoSessionInfo;

            RhythmFeedback = new RhythmFeedback(targetOnset, targetOffset);
            IntonationFeedback = new IntonationFeedback();
        }

        public List<double> EstimatedFrequenciesCurrent => _estimatedFrequenciesCurrent;
        public double CurrentTargetFrequency { get; }

        public FeedbackRegionCandidate FinalCandidate
        {
            get => _finalCandidate;
            private set => _finalCandidate = value;
        }

        public override void CalculateScores()
        {
            try
            {
                // The comparison is exact, so only exactly 1 takes this path; a value such as
                // 1.0001 is treated as a real target.
                if (CurrentTargetFrequency.Equals(1))
                {
                    // No target tone, we cannot determine intonation and rhythm scores meaningfully
                    SetAllFeedbackCategoriesToUndefined();
                    return;
                }

                // A note with nearly the same target frequency as the previous note is part of a legato passage,
                // which the rhythm feedback treats differently
                bool isLegatoPassage = Math.Abs(CurrentTargetFrequency - _previousTargetFrequency) < 1;

                // ToArray makes a copy, so the stored list is not passed on. The smoothed result
                // feeds the candidate search, and GetRange below indexes it with those candidates'
                // onsets and offsets.
                List<double> smoothedFrequencies = VectorProcessor.ReplaceSingleOutliers(_estimatedFrequenciesCurrent.ToArray());
                List<FeedbackRegionCandidate> candidates = RhythmFeedback.CalculateFeedbackCandidates(smoothedFrequencies, _targetStartingTime, _targetEndingTime, isLegatoPassage);

                List<double> deviationVector = VectorProcessor.CalculateCentDeviationVector(smoothedFrequencies, CurrentTargetFrequency);
                deviationVector = VectorProcessor.SmoothenVectorByMean(deviationVector, FeedbackProcessorConstants.CentSmoothingWindowSize);

                IntonationFeedback.EnrichFeedbackRegionCandidatesWithIntonationScore(deviationVector, candidates, _welritoSessionInfo.IntonationSensitivityFactor);
                // Candidates are ordered by the distance of EstimatedOnset from the target onset.
                // With target 100, onsets 96 and 106 give distances 4 and 6, so 96 comes first.
                // List.Sort is unstable, so equal distances have no fixed order.
                candidates.Sort(CompareByOnsetDistance);

                FinalCandidate =
                    // Pick the candidate that is closest to TargetOnset but not one that has the category Nok or Undefined
                    // if there is such a candidate
                    candidates.FirstOrDefault(c =>
                        c.IntonationFeedbackCategory != Nok && c.IntonationFeedbackCategory != Undefined &&
                        c.EstimatedOnset != c.EstimatedOffset);

                // If this has failed: choose the candidate closest to TargetOnset
                if (FinalCandidate == null)
                {
                    // On an empty list this index throws, and the outer catch turns that into
                    // Undefined categories. This fallback can pick a Nok, Undefined or
                    // single-sample candidate.
                    FinalCandidate = candidates[0];
                }
                
                // The range includes both ends: onset 10 and offset 14 take the five samples 10 to
                // 14. An offset one below the onset gives the empty region handled next.
                List<double> feedbackRegion = smoothedFrequencies.GetRange(FinalCandidate.EstimatedOnset, FinalCandidate.EstimatedOffset - FinalCandidate.EstimatedOnset + 1);
                if (feedbackRegion.Count == 0)
                {
                    SetAllFeedbackCategoriesToUndefined();
                    return;
                }

                WasTonePlayed = VectorProcessor.WasTonePlayed(feedbackRegion);
                IntonationFeedback.FeedbackCategory = FinalCandidate.IntonationFeedbackCategory;
                IntonationFeedback.Score = FinalCandidate.IntonationScore;

                try
                {
                    IntonationFeedback.CalculateInstrumentTuningDeviation(feedbackRegion, _welritoSessionInfo.InstrumentPitch);
                }
                catch (Exception e)
                {
                    // The failure is logged with the chosen candidate and then rethrown. The outer
                    // catch logs it a second time and sets the categories to Undefined.
                    Logger.Error(e,"Error while calculating tuning deviation ({0})", FinalCandidate);
                    throw;
                }

                RhythmFeedback.CalculateFeedback(FinalCandidate, _welritoSessionInfo, _targetStartingTime);
            }

            catch (Exception e)
            {
                // Exceptions end here: the method returns normally with every category Undefined,
                // so this note contributes no score to the session averages.
                SetAllFeedbackCategoriesToUndefined();
                Logger.Error(e, "Error while calculating note feedback.");
            }
        }

        /// <summary>
        /// A smaller absolute distance sorts first, so onsets before and after the target count
        /// alike.
        /// </summary>
        private int CompareByOnsetDistance(FeedbackRegionCandidate x, FeedbackRegionCandidate y) =>
            Math.Abs(x.EstimatedOnset - _targetStartingTime)
                .CompareTo(Math.Abs(y.EstimatedOnset - _targetStartingTime));
    }
}
