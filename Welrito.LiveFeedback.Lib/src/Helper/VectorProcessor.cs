using System;
using System.Collections.Generic;
using System.Linq;
using Welrito.Common;

namespace Welrito.LiveFeedback.Lib.Helper {
    /// <summary>
    /// Helper class to process vector datasets
    /// </summary>
    public static class VectorProcessor {
        /// <summary>
        /// Calculates a vector of frequency offsets (in cents).
        /// Returns all positive and negative values.
        /// </summary>
        public static List<double> CalculateCentDeviationVector(this List<double> recorded,
            double currentTargetFrequency) {
            var output = new List<double>();

            for (int i = 0; i < recorded.Count; i++) {
                // Ratio 2 gives 1200 cents (one octave), ratio 0.5 gives -1200. A recorded value
                // of 0 gives negative infinity and a negative one gives NaN.
                double offsetCalculated = (1200 * Math.Log((recorded[i] / currentTargetFrequency), 2));
                output.Add(offsetCalculated);
            }

            return output;
        }

        /// <summary>
        /// Returns whether a tone was played based on the median of the given vector.
        /// </summary>
        public static bool WasTonePlayed(List<double> recorded) {
            // The median must exceed 1, so a frame counts as sounding only when most values lie
            // above 1.
            return recorded.Median() > 1;
        }

        /// <summary>
        /// Smoothens a given vector by a moving mean of the given window size.
        /// </summary>
        public static List<double> SmoothenVectorByMean(this List<double> vector, int windowSize) {
            List<double> newVal = new List<double>();

            // The input list itself is returned, not a copy, so the caller gets back the same
            // instance.
            if (vector.Count < windowSize) {
                return vector;
            }

            var elementsPerSide = windowSize / 2;

            // With an even windowSize, elementsPerSide rounds down and the window spans windowSize
            // + 1 values, e.g. 4 gives 2 per side and 5 values averaged.
            newVal = vector.GetRange(0, elementsPerSide); //add first elements untouched

            for (int i = elementsPerSide; i < vector.Count - elementsPerSide; i++) {
                var sublist = new List<double>();

                for (int j = i - elementsPerSide; j <= i + elementsPerSide; j++) {
                    sublist.Add(vector[j]);
                }

                newVal.Add(sublist.Average());
            }

            //add last elements untouched
            var remainingOffset = vector.Count - elementsPerSide;

            for (int i = remainingOffset; i < vector.Count; i++) {
                newVal.Add(vector[i]);
            }

            return newVal;
        }

        public static double SampleVariance(this List<double> vector) {
            if (!vector.Any())
                throw new Exception("Cannot calculate sample variance for empty vector.");

            if (vector.Count == 1)
                return 0.0D;

            // Average() is recomputed for every element, which makes this quadratic in the vector
            // length.
            double sumOfSquares = vector.Sum(v => Math.Pow(v - vector.Average(), 2));  // Get Sum of squared deviations about the mean. 

            // Divides by n - 1 (Bessel's correction), so {1, 3} gives 2, not 1.
            return sumOfSquares / (vector.Count - 1);
        }

        public static double SampleStandardDeviation(this List<double> vector) {
            if (!vector.Any())
                throw new Exception("Cannot calculate sample standard deviation for empty vector.");

            return Math.Sqrt(vector.SampleVariance());
        }

        public static double SampleCovariance(this List<double> sourceVector, List<double> relatedVector) {
            if (sourceVector.Count <= 1 || sourceVector.Count != relatedVector.Count)
                throw new Exception("Cannot calculate sample covariance for empty vectors, for vectors with only 1 element or for vectors with incompatible dimensions.");

            double[] source = sourceVector.ToArray();
            double[] related = relatedVector.ToArray();
            double output = 0;

            double sourceAverage = sourceVector.Average();
            double relatedAverage = relatedVector.Average();

            for (var i = 0; i < source.Length; i++) {
                output += (source[i] - sourceAverage) * (related[i] - relatedAverage);
            }
            
            // n - 1 divisor as in SampleVariance; the guard above keeps it at least 1.
            return output / (source.Length - 1);
        }

        public static List<double> LogTransform(this List<double> vector) {
            // Zero gives negative infinity and negative values give NaN.
            return vector.Select(x => Math.Log(x)).ToList();
        }

        /// <summary>
        /// Replaces possible outliers in a given array.
        /// Checks every three values, partitions based on index.
        /// Replaces if a possible outlier, i.e. single value deviating from its neighbours,
        /// by the average of its correct neighbouring values.
        /// E.g. 1 1 5 1 1 5 5 5 5 becomes 1 1 1 1 1 5 5 5 5.
        /// Operates on non-continuous act recording, so this behaviour is desired.
        /// </summary>
        public static List<double> ReplaceSingleOutliers(this double[] vector) {
            // Needs at least one element: an empty array throws here. With one element, that
            // element is added twice, once here and once after the loop.
            var output = new List<double>() { vector[0] };
            var vectorSpan = new Span<double>(vector);

            // Each window is centred on i, so the first and last values are copied unchanged.
            // Windows overlap, so replacements never cascade: 1 1 5 1 1 keeps only the lone 5 as
            // an outlier.
            for (int i = 1; i < vector.Length - 1; i++) {
                output.Add(GetRepresentativeFromTriplet(vectorSpan.Slice(i-1, 3)));
            }

            output.Add(vector[vector.Length - 1]);

            return output;
        }

        /// <summary>
        /// Returns a representative (non-outlier) value if triplet has outlier, otherwise the middle value.
        /// E.g. [1 5 1] would be 1, [5 1 5] 5.
        /// </summary>
        public static double GetRepresentativeFromTriplet(Span<double> triplet) {
            if (triplet.Length != 3) {
                throw new Exception(String.Format("Method expects 3 values, but got {0}", triplet.Length));
            }

            // Each value is truncated to int before comparison, so any value in [1, 2) or (-2, -1]
            // counts as 1. A non-1 middle between two 1s becomes exactly 1.
            if ((int)triplet[0] == 1 && (int)triplet[1] != 1 && (int)triplet[2] == 1) {
                return 1;
            }
            // A lone 1 between two non-1 values becomes the mean of its neighbours, e.g. [5 1 3]
            // gives 4. Both tests use the original neighbours, not already replaced ones.
            if ((int)triplet[0] != 1 && (int)triplet[1] == 1 && (int)triplet[2] != 1) {
                return (triplet[0] + triplet[2]) / 2;
            }

            return triplet[1];
        }

        /// <summary>
        /// Replaces elements in given vector by new vector element,
        /// if the vector element match the search value.
        /// </summary>
        public static void ReplaceVectorElements(List<double> vector, double searchVal, double replacementVal) {
            var c = 0;

            for (; c < vector.Count; c++) {
                // Exact equality, so values that differ only by rounding are not replaced. The
                // list is changed in place.
                if (vector[c] == searchVal) {
                    vector[c] = replacementVal;
                }
            }
        }
    }
}
