/*
 * Aggregates per-note intonation results into session totals. Notes whose category is not
 * Undefined add their score to a running sum, and CalculateScores averages it into the intonation
 * and overall totals, with no rhythm score. Reset clears the counters.
 */
using System;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Intonation;

namespace Welrito.LiveFeedback.Lib.NotePicker;

public class NotePickerLiveFeedback : LiveFeedbackBase<NotePickerNoteFeedback>
{
    private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

    private int _goodIntonationCount;
    private double _intonationSum;

    
    public override void AddNoteFeedback(NotePickerNoteFeedback noteFeedback)
    {
        NoteFeedbackCount += 1;

        if (noteFeedback.IntonationFeedback.FeedbackCategory != IntonationFeedbackCategory.Undefined)
        {
            _intonationSum += noteFeedback.IntonationFeedback.Score;
            // Counts every graded note whatever its score; Undefined notes still raise
            // NoteFeedbackCount but stay out of the average.
            _goodIntonationCount += 1;
        }
    }

    public override void Reset()
    {
        NoteFeedbackCount = 0;
        _intonationSum = 0;
        _goodIntonationCount = 0;
    }

    public override void CalculateScores(WelritoSessionInfo sessionInfo)
    {
        try
        {

            RhythmScoreTotal = null;
            // With no graded notes the total is 0 instead of a division by zero; e.g. scores 80
            // and 60 give 70.
            IntonationScoreTotal = _goodIntonationCount > 0 ? _intonationSum / _goodIntonationCount : 0;


            OverallScoreTotal = IntonationScoreTotal.Value;

        }
        catch (Exception e)
        {
            _logger.Error(e, "Error while calculating final feedback scores.");
            throw;
        }
    }
    
}
