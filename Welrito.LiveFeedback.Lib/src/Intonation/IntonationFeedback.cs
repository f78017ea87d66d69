using System;
using System.Collections.Generic;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Helper;

namespace Welrito.LiveFeedback.Lib.Intonation;

public class IntonationFeedback
{
    private IntonationFeedbackCategory _feedbackleftCategory;
    private double _score;
    private double _instrumentTuningDeviationInCent;
    private const double DoubleTolerance = 0.0001;
    private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public IntonationFeedbackCategory FeedbackCategory
    {
        get => _feedbackleftCategory;
        set => _feedbackleftCategory = value;
    }

    public double Score
    {
        get => _score;
        set => _score = value;
    }

    /// <summary>
    /// For a missed note: the MIDI note played most often instead (null when none) and the target.
    /// </summary>
    public int? PlayedMidiNote { get; set; }

    public int TargetMidiNote { get; set; }

    public double InstrumentTuningDeviationInCent
    {
        get => _instrumentTuningDeviationInCent;
        private set => _instrumentTuningDeviationInCent = value;
    }

    /// <summary>
    /// Calculates the deviation in cent of the musical instrument against the expected tuning.
    /// For example: if in the melody the A4 should be played and the instrument is tuned so that A4 represents 432 hz
    /// and not the usual A4 = 440hz, the tuning deviation would be -31,7 cents.
    /// </summary>
    /// <param name="estimatedFrequencies">List of estimated pitch frequencies in hz</param>
    /// <param name="instrumentTuning">The tuning: for example A4=432.0 or A4=444.3 or A4=440.0</param>
    public void CalculateInstrumentTuningDeviation(List<double> estimatedFrequencies, double instrumentTuning)
    {
        var medianFrequency = estimatedFrequencies.Median();
        var nearestMidiNoteFrequency = MidiUtil.GetFrequencyFromMidiNote(MidiUtil.GetNearestMidiNoteFromPitch(medianFrequency, instrumentTuning), instrumentTuning);

        // Cents are OctaveInCent times log2 of the ratio, so 432 Hz against 440 Hz gives about
        // -31.8 cents.
        InstrumentTuningDeviationInCent = FeedbackProcessorConstants.OctaveInCent * Math.Log(medianFrequency / nearestMidiNoteFrequency, 2);
    }

    /// <summary>
    /// Enriches the feedback region candidates with the intonation score and category.
    /// Calculation: based on the feedback region [onset, offset] the median of the delta values in [onset, offset] is calculated.
    /// Delta: the distance in cent of the estimated pitch in the sample vs. the melody pitch of the sample.
    /// </summary>
    /// <param name="centVector">The delta cent vector.</param>
    /// <param name="feedbackRegionCandidates">The not enriched feedback region candidates.</param>
    /// <param name="intonationSensitivityFactor">The intonation sensitivity factor. How harsh should the intonation feedback be?</param>
    public void EnrichFeedbackRegionCandidatesWithIntonationScore(List<double> centVector, List<FeedbackRegionCandidate> feedbackRegionCandidates, double intonationSensitivityFactor)
    {

        foreach (var feedbackRegionCandidate in feedbackRegionCandidates)
        {
            try
            {

                // Onset and offset are inclusive indices, so the range length is offset - onset +
                // 1; an out-of-range region throws and is caught below.
                var medianCentInterval =
                    centVector.GetRange(feedbackRegionCandidate.EstimatedOnset, feedbackRegionCandidate.EstimatedOffset - feedbackRegionCandidate.EstimatedOnset + 1)
                        .Median();

                var absoluteMedianDeviation = Math.Abs(medianCentInterval);
                feedbackRegionCandidate.IntonationScore = GetIntonationScoreFromDeviation(absoluteMedianDeviation, intonationSensitivityFactor);
                // A zero median counts as too low, since Math.Sign(0) is below 1.
                feedbackRegionCandidate.IntonationFeedbackCategory = GetIntonationFeedbackCategoryFromScore(feedbackRegionCandidate.IntonationScore, Math.Sign(medianCentInterval) < 1);
            }
            catch (Exception e)
            {
                // A failure marks only this candidate Undefined and the loop carries on with the
                // rest.
                feedbackRegionCandidate.IntonationFeedbackCategory = IntonationFeedbackCategory.Undefined;
                _logger.Debug(e, "Error while enriching feedback candidate with intonation information.");

            }
        }
    }

    /// <summary>
    /// Thresholds are checked from highest to lowest, so the first bound the score reaches wins;
    /// scores below MinPointsForRedShift, including 0, are Nok.
    /// </summary>
    public static IntonationFeedbackCategory GetIntonationFeedbackCategoryFromScore(double score, bool isTooLow)
    {
        return score switch
        {
            _ when score >= IntonationFeedbackConstants.MinPointsForGreen => IntonationFeedbackCategory.Ok,
            _ when score >= IntonationFeedbackConstants.MinPointsForOrangeShift => isTooLow ? IntonationFeedbackCategory.LowSlight : IntonationFeedbackCategory.HighSlight,
            _ when score >= IntonationFeedbackConstants.MinPointsForRedShift => isTooLow ? IntonationFeedbackCategory.LowSevere : IntonationFeedbackCategory.HighSevere,
            _ => IntonationFeedbackCategory.Nok
        };
    }


    /// <summary>
    /// Gets the intonation score from the deviation. The score falls off exponentially with the absolute median deviation;
    /// the steepness of the falloff depends on the intonationSensitivityFactor. A falloff value that is not positive yields a score of 0,
    /// otherwise the minimum score per note is added.
    /// </summary>
    /// <param name="absoluteMedianDeviation">The absolute median deviation in cent.</param>
    /// <param name="intonationSensitivityFactor">The intonation sensitivity factor. How harsh should the intonation feedback be?</param>
    /// <returns>The intonation score.</returns>
    public static double GetIntonationScoreFromDeviation(double absoluteMedianDeviation, double intonationSensitivityFactor)
    {

        var scoreTop = IntonationFeedbackConstants.MaxScore - IntonationFeedbackConstants.MinPointsForRedShift;
        var minLogarithmBase = IntonationFeedbackConstants.MinExpBase;
        var maxLogarithmBase = IntonationFeedbackConstants.MaxExpBase;
        var logBaseInterpolationDelta = maxLogarithmBase - minLogarithmBase;
        // Sensitivity interpolates the base linearly: 0 gives MinLogarithmBase, 1 gives
        // MaxLogarithmBase; a larger base makes the score fall off faster with deviation.
        var factorModifiedLogarithmBase = minLogarithmBase + (logBaseInterpolationDelta * intonationSensitivityFactor);

        // A base of exactly 1 makes Pow(base, -50) equal 1 and the divisor below zero, so the base
        // is nudged just under 1.
        if (Math.Abs(factorModifiedLogarithmBase - 1) < DoubleTolerance)
        {
            factorModifiedLogarithmBase -= DoubleTolerance;
        }

        const double fixedCorrectionFactor = 1;

        var fixedCorrectionPowFalloffFactor = Math.Pow(factorModifiedLogarithmBase, -50);

        // With a base above 1 the power term falls from 1 at zero deviation toward 0, so the score
        // runs from scoreTop at 0 cents down to exactly 0 at 50 cents, and Max clamps anything
        // further out to 0.
        var score = Math.Max(0, (scoreTop / (fixedCorrectionFactor - fixedCorrectionPowFalloffFactor) * (Math.Pow(factorModifiedLogarithmBase, -absoluteMedianDeviation) - fixedCorrectionFactor) + scoreTop));
        // Only a positive raw score gets MinPointsForRedShift added, so every graded note lands in
        // [MinPointsForRedShift, MaxScore] and a deviation of 50 cents or more returns plain 0.
        return score > 0 ? IntonationFeedbackConstants.MinPointsForRedShift + score : 0;
    }
}
