using System;
using Welrito.LiveFeedback.Lib.Intonation;


namespace Welrito.LiveFeedback.Lib
{
    /// <summary>
    /// Candidate for a <see cref="IntonationFeedbackEntry"/>
    /// </summary>
    public class FeedbackRegionCandidate
    {
        /// <summary>
        /// Onset and offset are plain settable ints with no ordering rule enforced, so callers must
        /// keep onset not after offset if they rely on it.
        /// </summary>
        private int _estimatedOnset;
        private int _estimatedOffset;
        /// <summary>
        /// Holds whatever the caller assigns; nothing here limits the range or ties it to the
        /// category.
        /// </summary>
        private double _intonationScore;
        private IntonationFeedbackCategory _intonationFeedbackCategory;

        /// <summary>
        /// Current estimated onset.
        /// </summary>
        public int EstimatedOnset
        {
            get { return _estimatedOnset; }
            set { _estimatedOnset = value; }
        }

        /// <summary>
        /// Curren estimated offset.
        /// </summary>
        public int EstimatedOffset
        {
            get { return _estimatedOffset; }
            set { _estimatedOffset = value; }
        }

        /// <summary>
        ///  Returns current estimated score
        /// </summary>
        public double IntonationScore
        {
            get { return _intonationScore; }
            set { _intonationScore = value; }
        }

        /// <summary>
        ///  Returns current intonation feedback category
        /// </summary>
        public IntonationFeedbackCategory IntonationFeedbackCategory
        {
            get { return _intonationFeedbackCategory; }
            set { _intonationFeedbackCategory = value; }
        }

        /// <summary>
        /// Debugging output
        /// </summary>
        /// <returns> Onset, Offset, Score as String</returns>
        public override string ToString()
        {
            // Leaves out the category, so two candidates that differ only in category print the
            // same text.
            return
                $"Onset: {EstimatedOnset}, Offset: {EstimatedOffset}, Score: {IntonationScore}";
        }
    }
}
