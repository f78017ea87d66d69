using System;
using System.Collections.Generic;
using System.Linq;
using Welrito.LiveFeedback.Lib.Helper;

#nullable enable
namespace Welrito.LiveFeedback.Lib.Rhythm{
    public class RhythmFeedback{
        private RhythmFeedbackCategory _feedbackCategory;

        private double _score;

        private readonly int _targetOnset;

        private readonly int _targetOffset;

        private bool _speedSlightPlusFlag=false;

        public RhythmFeedbackCategory FeedbackCategory{ get=> _feedbackCategory; set=> _feedbackCategory = value; }

        public double Score{ get=> _score; set=> _score = value; }

        public int TargetOnset =>_targetOnset;

        public int TargetOffset =>_targetOffset;

        public RhythmFeedback(int targetOnset,int targetOffset)
        {
            _targetOnset=targetOnset;
            _targetOffset=targetOffset;
        }
        public List<FeedbackRegionCandidate> CalculateFeedbackCandidates(List<double> recordedFrequencies,int targetOnset,int targetOffset,bool isEqualNotePair){
            var feedbackCandidates=new List<FeedbackRegionCandidate>();
            var (noteOnsets, noteOffsets) = CalculateOnsetAndOffsetIndices(recordedFrequencies);

            if(isEqualNotePair)
            {
                // Target indices are added only when the value at targetOnset, truncated to int,
                // is not 1. targetOnset must be a valid index into recordedFrequencies, or the
                // indexer throws.
                if((int)recordedFrequencies[targetOnset]!=1)
                {
                    // add target indices
                    noteOnsets.Add(targetOnset);
                    noteOffsets.Add(targetOffset);
                }
            }
            // create candidates out of on and offsets
            var allIndices = noteOnsets.Concat(noteOffsets).ToList();
            // Sorting is required so that FirstOrDefault returns the nearest onset or offset after
            // each start, not just any later one.
            allIndices.Sort();
            // foreach indices, add them as start indices and find next index for
            foreach (var startIndex in noteOnsets){
                // if list is empty or no greater element exist
                var nextBiggerIndex=allIndices.FirstOrDefault(index=>index>startIndex);
                // FirstOrDefault gives 0 when no index is greater. Real onsets here are at least
                // 2, so 0 can only mean "none". The candidate then runs to the later of
                // targetOffset and the last recorded index.
                if(nextBiggerIndex==0)
                {
                    nextBiggerIndex=Math.Max(targetOffset,recordedFrequencies.Count-1);
                }
                feedbackCandidates.Add(new FeedbackRegionCandidate()
                {
                    EstimatedOnset = startIndex,
                    EstimatedOffset = nextBiggerIndex,
                });
            }
            if(noteOnsets.Count>0)
            {
                _speedSlightPlusFlag=true;
            }
            else
            {
                // no onset detected, fall back to the target region
                feedbackCandidates.Add(new FeedbackRegionCandidate()
                {
                    EstimatedOnset = targetOnset,
                    EstimatedOffset = targetOffset,
                });
                _speedSlightPlusFlag=false;
            }
            return feedbackCandidates;
        }
        /// <summary>
        /// Only their values are important, order does not matter
        /// </summary>
        /// <param name="recordedFrequencies"></param>
        /// <returns></returns>
        public static (List<int> onsets, List<int> offsets) CalculateOnsetAndOffsetIndices(List<double> recordedFrequencies){
            // s_I stands for SuspectingIndex
            var minSI = Math.Min(RhythmFeedbackConstants.SdWindowSize, recordedFrequencies.Count);

            var logTransformed = VectorProcessor.LogTransform(recordedFrequencies);
            
            var onsetIndices=new List<int>();
            var offsetIndices=new List<int>();

            // frameSize=windowSize
            var estimatedSD=VectorProcessor.SampleStandardDeviation(logTransformed.GetRange(0, minSI));
            // use 1 based index because in matlab code recordFreq array starts with 1. We want to be consistent with it.
            for (int i = 1; i < logTransformed.Count - minSI + 1; i++){
                // calculate SD(i) 
                var window = logTransformed.GetRange(i, minSI);
                var sd = VectorProcessor.SampleStandardDeviation(window);
                // if SD(i-1) < SD(i) and SD(i) rises above the limit, a note ends
                if (estimatedSD<RhythmFeedbackConstants.SdLimitOff && sd>=RhythmFeedbackConstants.SdLimitOff)
                {
                    // The offset is placed near the end of the window. With minSI = 7 it is i + 7
                    // - 3 = i + 4.
                    offsetIndices.Add(i + minSI - (int)Math.Floor(minSI/(double)2));
                }
                // if SD(i−1) is significantly higher than SD(i)→SI(i)=1
                if (estimatedSD>=RhythmFeedbackConstants.SdLimitOn)
                {
                    // An onset is counted only when the spread falls below the limit and the
                    // window is not all zeros after truncation. Silent frames therefore never
                    // start a note.
                    if(sd<RhythmFeedbackConstants.SdLimitOn && window.Any(value=>(int)value!=0))
                    {
                        onsetIndices.Add(i+1);
                    }
                }
                // The next iteration compares against this window's SD as the previous one.
                estimatedSD=sd;
            }
            return (onsetIndices, offsetIndices) ;
        }

        public void CalculateFeedback(FeedbackRegionCandidate finalCandidate,WelritoSessionInfo welritoSessionInfo,int targetOnset)
        {
            // onsetDeviationInMilliseconds we want in miliseconds
            var onsetDeviationInMilliseconds = Math.Abs(finalCandidate.EstimatedOnset - targetOnset)*(double)1000/welritoSessionInfo.PitchRecordsPerSecond;
            
            _score=GetRhythmScoreFromOnsetDeviation(onsetDeviationInMilliseconds,welritoSessionInfo.RhythmSensitivityFactor);
            _feedbackCategory= GetRhythmFeedbackCategoryFromScore(_score,finalCandidate.EstimatedOnset<targetOnset); 
            // _speedSlightPlusFlag is set only by CalculateFeedbackCandidates, so call that first
            // on the same instance. When it found no onset, the score is forced to 0 and the
            // category to Nok, whatever the deviation.
            if(!_speedSlightPlusFlag)
            {
                _score=0;
                _feedbackCategory=RhythmFeedbackCategory.Nok;
            }
        }

        /// <summary>
        /// based on formula
        /// </summary>
        /// <param name="score"></param>
        /// <param name="isEarly"></param>
        /// <returns></returns>
        public static RhythmFeedbackCategory GetRhythmFeedbackCategoryFromScore(double score,bool isEarly){
            // Cases are tested top down, so the higher thresholds must stay first. A score of
            // exactly 0 falls through to Nok.
            switch (score)
            {
                case var _ when score >=RhythmFeedbackConstants.MinPointsForGreen:
                    return RhythmFeedbackCategory.Ok;
                case var _ when score >=RhythmFeedbackConstants.MinPointsForOrangeEarlyLate:
                    if(isEarly)
                    {
                        return RhythmFeedbackCategory.EarlySlight;
                    }
                    else
                    {
                        return RhythmFeedbackCategory.LateSlight;
                    }
                case var _ when score>0:
                    {
                        if(isEarly)
                        {
                            return RhythmFeedbackCategory.EarlySevere;
                        }
                        else
                        {
                            return RhythmFeedbackCategory.LateSevere;
                        }
                    }
                default:
                    return RhythmFeedbackCategory.Nok;
            }
        }
        /// <summary>
        /// Piecewise linear score: falls from the maximum points at no deviation
        /// to the minimum orange points at the sensitivity limit,
        /// then to zero at the deviation limit.
        /// </summary>
        /// <param name="onsetDeviationInMilliseconds"></param>
        /// <param name="rhythmSensitivityFactor"></param>
        public static double GetRhythmScoreFromOnsetDeviation(double onsetDeviationInMilliseconds,double rhythmSensitivityFactor){
            // after some point onset point is not important
            var deviationLimitM = RhythmFeedbackConstants.DeviationLimitToGetPoints * (1- Math.Min(0.99,rhythmSensitivityFactor));
            // calculate score
            switch (onsetDeviationInMilliseconds)
            {
                // deviationLimitM is DeviationLimitToGetPoints scaled by 1 - factor, with the
                // factor capped at 0.99, so the divisor is at least 5 ms. With factor 0.5 the
                // limit is 250 ms, and a 125 ms deviation scores 100 - 20 * 125 / 250 = 90.
                case var _ when onsetDeviationInMilliseconds <= deviationLimitM:
                    // within allowed deviation sensitivity: between max points and minimum orange points
                    return -(RhythmFeedbackConstants.MaxPoints - RhythmFeedbackConstants.MinPointsForOrangeEarlyLate) / deviationLimitM * onsetDeviationInMilliseconds + RhythmFeedbackConstants.MaxPoints;
                // Between deviationLimitM and 500 ms the score falls linearly from 80 to 0. With
                // factor 0.5, a 375 ms deviation scores 80 - 80 * 125 / 250 = 40.
                case var _ when onsetDeviationInMilliseconds <= RhythmFeedbackConstants.DeviationLimitToGetPoints:
                    // function is right diagonal until crossing x axis
                    return (-RhythmFeedbackConstants.MinPointsForOrangeEarlyLate / (RhythmFeedbackConstants.DeviationLimitToGetPoints - deviationLimitM)) * (onsetDeviationInMilliseconds - deviationLimitM) + RhythmFeedbackConstants.MinPointsForOrangeEarlyLate;
                // Deviations beyond DeviationLimitToGetPoints score 0, which maps to Nok.
                default:
                    return 0;
            }
        }
            
    }
    public static class RhythmFeedbackConstants {
        public static readonly int SdWindowSize=7;
        /// <summary>
        /// 440 Hz -> 12 full step ->880 Hz
        /// log(880)-log(440)is how many semi for 12 semi tones…i.e. log(880)-log(440)=12x. so x which is semi tone.
        /// </summary>
        private static readonly double _semiTone=(Math.Log(880)-Math.Log(440))/12;
        /// <summary>
        /// _semiTone is one semitone in natural-log frequency units. A window SD below a quarter of
        /// that counts as a steady pitch.
        /// </summary>
        public static double SdLimitOn { get => _semiTone * 0.25; }
        public static double SdLimitOff { get => _semiTone * 0.25; }
        /// <summary>
        /// 600ms before the target onset
        /// </summary>
        public static readonly double ObservationRangePastInMilliseconds=600;
        /// <summary>
        /// 200ms after the target offset
        /// </summary>
        public static readonly double ObservationRangeFutureInMilliseconds=200;

        /// <summary>
        /// Less than 500 ms.
        /// </summary>
        public static readonly double DeviationLimitToGetPoints= 500;
        /// <summary>
        /// Max points
        /// </summary>
        public static readonly double MaxPoints= 100;
        /// <summary>
        /// Scores of 90 or more rate Ok. Scores from 80 up to 90 rate slight, and anything above 0
        /// below that rates severe.
        /// </summary>
        public static readonly double MinPointsForGreen= 90;
        public static readonly double MinPointsForOrangeEarlyLate= 80;
    }
}
