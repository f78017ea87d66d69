/*
 * Scores the intonation of one note from its per-sample cent deviations. The constructor stores
 * the vector and marks every category Undefined. CalculateScores smooths the vector, grades the
 * whole note as one region and copies the category and score onto IntonationFeedback.
 */
using System;
using System.Collections.Generic;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;

namespace Welrito.LiveFeedback.Lib.NotePicker;

public class NotePickerNoteFeedback : NoteFeedbackBase
{
    private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
    private readonly WelritoSessionInfo _sessionInfo;
    private List<double> _centVector;

    public NotePickerNoteFeedback(List<double> centVector,
        WelritoSessionInfo sessionInfo)
    {
        _sessionInfo = sessionInfo;
        _centVector = centVector;
        IntonationFeedback = new IntonationFeedback();
        SetAllFeedbackCategoriesToUndefined();
    }

    public override void CalculateScores()
    {
        try
        {
            // The region spans samples 0 through Count - 1 of the unsmoothed vector.
            var feedbackRegionCandidate = new FeedbackRegionCandidate
            {
                EstimatedOnset = 0,
                EstimatedOffset = _centVector.Count - 1
            };

            // The smoothed vector replaces the stored one, so a second call smooths it again.
            _centVector = VectorProcessor.SmoothenVectorByMean(_centVector, FeedbackProcessorConstants.CentSmoothingWindowSize);
            IntonationFeedback.EnrichFeedbackRegionCandidatesWithIntonationScore(
                _centVector,
                new List<FeedbackRegionCandidate>
                {
                    feedbackRegionCandidate
                },
                _sessionInfo.IntonationSensitivityFactor);
            // The enrich method writes its results into the candidate, so they are read back from
            // it here.
            IntonationFeedback.FeedbackCategory = feedbackRegionCandidate.IntonationFeedbackCategory;
            IntonationFeedback.Score = feedbackRegionCandidate.IntonationScore;
        }
        catch (Exception e)
        {
            SetAllFeedbackCategoriesToUndefined();
            _logger.Error(e, "Error while calculating note feedback.");
        }
    }
}
