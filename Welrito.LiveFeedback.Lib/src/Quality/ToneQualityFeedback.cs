/*
 * Rates how steady a note's pitch stays by fitting a straight line to its cent deviations. Values
 * more than 50 cents from the median are dropped, and an ordinary least-squares line is fitted
 * against sample positions 1 to n. The score falls by twice the drift that the fitted line
 * predicts between the first and last position, clamped to the range 0 to 100. With fewer than two
 * values left, or on any error, the category is set to Undefined and Score is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;
using Welrito.LiveFeedback.Lib.Helper;

namespace Welrito.LiveFeedback.Lib.Quality
{

    public class ToneQualityFeedback : AbstractFeedback
    {
        private readonly IList<double> _centVector;
        public ToneQualityFeedbackCategory FeedbackCategory { get; private set; }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public ToneQualityFeedback(IList<double> centVector)
        {
            _centVector = centVector;
        }

        public override void CalculateFeedback()
        {
            try
            {
                double medianInCents = _centVector.Median();
                // Both bounds lie 2 * 25 = 50 cents from the median: a median of 10 keeps values
                // between -40 and 60.
                var lowerBound = medianInCents - ToneQualityFeedbackParameters.QualityCorrectionFactor * 25;
                var upperBound = medianInCents + ToneQualityFeedbackParameters.QualityCorrectionFactor * 25;
                var filteredVector = _centVector.Where(d => d >= lowerBound && d <= upperBound).ToList();
                // A line needs at least two points, and with one point the variance of x would be
                // zero.
                if (filteredVector.Count < 2)
                {
                    Logger.Warn("Cannot compute regression model for quality feedback, too few data points.");
                    FeedbackCategory = ToneQualityFeedbackCategory.Undefined;
                    return;
                }
                var y = filteredVector.ToList();
                var x = Enumerable.Range(1, filteredVector.Count).Select(i => (double) i).ToList();
                // The least-squares slope is the covariance of x and y divided by the variance of
                // x.
                var slope = VectorProcessor.SampleCovariance(x, y) / VectorProcessor.SampleVariance(x);
                var intercept = y.Average() - slope * x.Average();
                // end is the fitted value at x = 1 and prediction is the value at x = n, so their
                // difference is slope * (n - 1).
                var end = slope + intercept;
                var prediction = filteredVector.Count * slope + intercept;
                // Example: with n = 11 and slope 0.5 the drift is 5 cents, the penalty is 2 * 5 =
                // 10 and the score is 90; Math.Min caps the penalty at 100, so the score stays
                // within 0 to 100.
                Score = Math.Max(0, 100 - Math.Min(100, 1 * ToneQualityFeedbackParameters.QualityCorrectionFactor * Math.Abs(end - prediction)));
                FeedbackCategory = ToneQualityFeedbackCategory.Available;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while calculating tone quality feedback.");
                FeedbackCategory = ToneQualityFeedbackCategory.Undefined;
            }
        }
    }
}
