/*
 * Abstract base for live-feedback scorers that holds one session's score totals and the worker's
 * identity. Derived classes feed per-note feedback in through AddNoteFeedback, clear their own
 * state with Reset, and fill the nullable totals in CalculateScores, where null means that score
 * is not reported.
 */
using System.Collections.Generic;
using Welrito.LiveFeedback.Lib.Regular;
using Welrito.LiveFeedback.Lib.RegularAssesment;

namespace Welrito.LiveFeedback.Lib.AbstractBaseImpls
{
    public abstract class LiveFeedbackBase<TWelritoNoteFeedback> : ILiveFeedback<TWelritoNoteFeedback> where TWelritoNoteFeedback: WelritoNoteFeedback
    {
        public int ThreadId { get; set; }
        public string WorkerMachineName { get; set; }
        public string WorkerIpAddress { get; set; }
        
        public double? OverallScoreTotal { get; set; }
        public double? RhythmScoreTotal { get; set; }
        public double? TempoScoreTotal { get; set; }
        public double? IntonationScoreTotal { get; set; }
        public double NoteFeedbackCount { get; set; }
        /// <summary>
        /// Returns 0 instead of dividing when either count is zero, so no NaN or infinity appears.
        /// For example, a total of 150 over a count of 2 gives 75.
        /// </summary>
        public double SmoothnessScoreAbsolute => NoteFeedbackCount == 0 || SmoothnessScoreTotalCount == 0 ? 0d : SmoothnessScoreTotal / SmoothnessScoreTotalCount;
        /// <summary>
        /// A null IntonationScoreTotal counts as 0 here. The divisor is IntonationScoreTotalCount,
        /// not NoteFeedbackCount, which only serves as a zero guard.
        /// </summary>
        public double IntonationScoreAbsolute => NoteFeedbackCount == 0 || IntonationScoreTotalCount == 0 ? 0d : (IntonationScoreTotal ?? 0d) / IntonationScoreTotalCount;
        public double SmoothnessScoreTotal { get; set; }
        public double SmoothnessScoreTotalCount { get; set; }
        public double IntonationScoreTotalCount { get; set; }

        public IEnumerable<string> Errors { get; set; }
        public IEnumerable<string> PitchDetectionLog { get; set; }
        
        public abstract void AddNoteFeedback(TWelritoNoteFeedback noteFeedback);
        public abstract void Reset();
        public abstract void CalculateScores(WelritoSessionInfo sessionInfo);
    }
}
