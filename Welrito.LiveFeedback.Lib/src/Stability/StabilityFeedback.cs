/*
 * Rates how steadily a held note stays in pitch by fitting a straight line to its cent deviations
 * over time. CalculateFeedback drops values more than 50 cents from the median and trims a share
 * of frames at both ends. It regresses the remaining frames against the indices 1..n. The rise or
 * fall between the line's end points is then turned into a score through
 * GetStabilityScoreFromRegressionDistance. Too few remaining frames give an Undefined category,
 * and an unplayed note gets a score of 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NLog;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.Common;

namespace Welrito.LiveFeedback.Lib.Stability
{
    public class StabilityFeedback
    {
        private StabilityFeedbackCategory feedbackCategory;
        public StabilityFeedbackCategory FeedbackCategory
        {
            get { return feedbackCategory; }
            set { feedbackCategory = value; }
        }

        private double score;
        public double Score
        {
            get { return score; }
            private set { score = value; }
        }

        private static readonly Logger Logger;

        static StabilityFeedback()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        public void CalculateFeedback(List<double> centVectorOfFinalCandidate, bool wasTonePlayed, double stabilitySensitivityFactor)
        {
            //Calculate position of user's intonation
            double centMedian = centVectorOfFinalCandidate.Median();
            // Keeps only values within 50 cents of the median; e.g. a median of 10 keeps values
            // from -40 to 60.
            double lowerBound = centMedian - 50;
            double upperBound = centMedian + 50;
            List<double> centVectorFromCandidateToEstimatedOffset = 
                centVectorOfFinalCandidate
                .Where(x => x >= lowerBound && x <= upperBound).ToList();

            // Trim counts are percentages of the filtered count, truncated toward zero.
            int relaxationAtOnset = (int)(centVectorFromCandidateToEstimatedOffset.Count * FeedbackProcessorConstants.RelaxationInPercentAtOnset);
            int relaxationAtOffset = (int)(centVectorFromCandidateToEstimatedOffset.Count * FeedbackProcessorConstants.RelaxationInPercentAtOffset);

            //On notes that are too short, we do not provide feedback.
            if (centVectorFromCandidateToEstimatedOffset.Count - FeedbackProcessorConstants.MinimumStabilityDataPoints - relaxationAtOnset - relaxationAtOffset < 0)
            {
                Logger.Debug("Cannot compute regression model for stability feedback, too few data points.");
                FeedbackCategory = StabilityFeedbackCategory.Undefined;
                return;
            }

            //apply relaxation for onset and offset (just an importance of attack differences)
            if (relaxationAtOnset > 0)
            {
                centVectorFromCandidateToEstimatedOffset.RemoveRange(0, relaxationAtOnset);
            }

            if (relaxationAtOffset > 0)
            {
                centVectorFromCandidateToEstimatedOffset.RemoveRange(centVectorFromCandidateToEstimatedOffset.Count - relaxationAtOffset, relaxationAtOffset);
            }

            List<double> xs = Enumerable.Range(1, centVectorFromCandidateToEstimatedOffset.Count).Select(x =>
            {
                return (double) x;
            }).ToList();

            var coefficients = GetRegressionCoefficients(xs, centVectorFromCandidateToEstimatedOffset);

            // Line values at x = 1 and x = n; their distance equals |slope| × (n − 1), the drift
            // in cents across the note.
            var regressionStartValue = coefficients.Item2 + coefficients.Item1;
            var regressionEndValue = centVectorFromCandidateToEstimatedOffset.Count * coefficients.Item2 + coefficients.Item1;

            var distanceOfRegressionEndpoints = Math.Abs(regressionStartValue - regressionEndValue);

            Score = GetStabilityScoreFromRegressionDistance(distanceOfRegressionEndpoints, stabilitySensitivityFactor);
            FeedbackCategory = StabilityFeedbackCategory.Available;

            //notes that aren't played at all get the lowest score
            if (!wasTonePlayed)
            {
                // Overrides the computed score but keeps the category Available, so the note still
                // counts as a 0 in the session average.
                Score = 0;
                FeedbackCategory = StabilityFeedbackCategory.Available;
            }
        }

        public static double GetStabilityScoreFromRegressionDistance(double distance, double stabilitySensitivityFactor)
        {
            // A higher sensitivity shrinks the tolerated drift; at a sensitivity of 1 no drift is
            // tolerated.
            double allowancePercentage = FeedbackProcessorConstants.StabilityDistanceAllowance * (1 - stabilitySensitivityFactor);
            if (distance <= allowancePercentage)
            {
                //afford regression line end points within a given range
                return 100;
            }
            else
            {
                // Falls linearly from 100 at the allowance to 0 at StabilityDistanceAllowance;
                // e.g. were that constant 20 with sensitivity 0.5, the tolerance would be 10 and a
                // drift of 15 would score 50. At sensitivity 0 the divisor is zero, the slope
                // becomes negative infinity, and any larger drift scores 0.
                return Math.Max(0, (-100 / (FeedbackProcessorConstants.StabilityDistanceAllowance - allowancePercentage)) * (distance - (allowancePercentage)) + 100);
            }
        }

        private Tuple<double, double> GetRegressionCoefficients(List<double> x, List<double> y)
        {
            // Least-squares slope (covariance over the variance of x) and intercept through the
            // means, returned as (intercept, slope).
            double regressionParameterW1 = x.SampleCovariance(y) / x.SampleVariance();
            double regressionParameterW0 = y.Average() - regressionParameterW1 * x.Average();

            return new Tuple<double, double>(regressionParameterW0, regressionParameterW1);
        }
    }
}
