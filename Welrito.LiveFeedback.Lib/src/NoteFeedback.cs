/*
 * Scores one note from the pitch readings taken while it was due, together with the readings of
 * the note before it. CalculateScores first runs RhythmFeedback to estimate where the tone starts
 * and ends across the previous-plus-current readings. It then uses those bounds to cut cent
 * deviations from the joined vectors, smooths them with a window of 5 and feeds them to
 * IntonationFeedback and ToneQualityFeedback. WasTonePlayed is also derived from these bounds. The
 * three feedback properties are null until CalculateScores has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Quality;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib
{
    public class NoteFeedback
    {
        public RhythmFeedback RhythmFeedback
        {
            get; private set;
        }

        public IntonationFeedback IntonationFeedback
        {
            get; private set;
        }

        public ToneQualityFeedback ToneQualityFeedback
        {
            get; private set;
        }

        /// <summary>
        /// EstimatedFrequenciesCurrent is a new list, while TargetFrequenciesCurrent and Timestamps
        /// keep the caller's list instances.
        /// </summary>
        public IList<double> EstimatedFrequenciesCurrent { get;}
        public IList<double> TargetFrequenciesCurrent { get; }

        public IList<double> Timestamps { get; }

        private readonly IList<double> _estimatedFrequenciesPrevious;
        private readonly IList<double> _targetFrequenciesPrevious;
        private readonly int _estimatedOnsetPrevious;
        private readonly double _instrumentTuning;
        public bool WasTonePlayed { get; private set; }

        public NoteFeedback(IList<double> estimatedFrequenciesCurrent, IList<double> targetFrequenciesCurrent, IList<double> estimatedFrequenciesPrevious, IList<double> targetFrequenciesPrevious, int estimatedOnsetPrevious, IList<double> currentTimestamps, double instrumentTuning)
        {
            EstimatedFrequenciesCurrent = estimatedFrequenciesCurrent.ReplaceVectorElements(0, 1).ToList(); //Replace 0 values with noise
            TargetFrequenciesCurrent = targetFrequenciesCurrent;
            Timestamps = currentTimestamps;
            _estimatedFrequenciesPrevious = estimatedFrequenciesPrevious.ReplaceVectorElements(0, 1).ToList(); //Replace 0 values with noise
            _targetFrequenciesPrevious = targetFrequenciesPrevious;
            _estimatedOnsetPrevious = estimatedOnsetPrevious;
            _instrumentTuning = instrumentTuning;
            // Readings and targets are paired sample by sample, so a length mismatch fails here,
            // before any scoring.
            if (EstimatedFrequenciesCurrent.Count != TargetFrequenciesCurrent.Count)
            {
                throw new Exception("Number of estimated frequencies does not match number of target frequencies.");
            }
        }

        public void CalculateScores()
        {
            try
            {
                // Rhythm runs first because its onset and offset bound the samples used for
                // intonation and tone quality.
                RhythmFeedback = new RhythmFeedback(EstimatedFrequenciesCurrent, TargetFrequenciesCurrent, _estimatedFrequenciesPrevious, _targetFrequenciesPrevious, _estimatedOnsetPrevious);
                RhythmFeedback.CalculateFeedback();

                //Intonation
                double[] cnct_estimated = _estimatedFrequenciesPrevious.Concat(EstimatedFrequenciesCurrent).ToArray();
                // Previous samples come first, so _targetFrequenciesPrevious.Count, passed below,
                // is the index where the current note's samples begin.
                double[] cnct_target = _targetFrequenciesPrevious.Concat(TargetFrequenciesCurrent).ToArray();

                IList<double> centDevs = VectorProcessor.CalculateCentDeviationsAndCutVector(cnct_estimated, cnct_target, RhythmFeedback.EstimatedOnset, RhythmFeedback.EstimatedOffset, _targetFrequenciesPrevious.Count);
                centDevs = VectorProcessor.SmoothenVectorByMean(centDevs, 5);

                WasTonePlayed = VectorProcessor.WasTonePlayed(cnct_estimated, RhythmFeedback.EstimatedOnset, RhythmFeedback.EstimatedOffset);

                // Intonation receives the smoothed cent deviations together with the median of the
                // current raw readings, after the zero replacement.
                IntonationFeedback = new IntonationFeedback(centDevs, VectorProcessor.Median(EstimatedFrequenciesCurrent), _instrumentTuning);
                IntonationFeedback.CalculateFeedback();

                //Tone Quality
                ToneQualityFeedback = new ToneQualityFeedback(centDevs);
                ToneQualityFeedback.CalculateFeedback();
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message carries the original
                // stack trace; the original exception is not attached as the inner exception.
                throw new Exception("Error while calculating notefeedback scores. StackTrace: " + e.StackTrace);
            }
        }
    }
}
