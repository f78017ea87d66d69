using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.LiveFeedback.Lib.AbstractBaseImpls
{
    /// <summary>
    /// Shared score totals for a session. Nullable totals allow a scorer to report a score as not
    /// applicable.
    /// </summary>
    public abstract class LiveFeedbackBase<TFeedback> : ILiveFeedback<TFeedback>, ILiveFeedback
        where TFeedback : class, INoteFeedback
    {
        /// <summary>
        /// Gets or sets the rhythm score total.
        /// </summary>
        public double? RhythmScoreTotal { get; set; }
        /// <summary>
        /// Gets or sets the intonation score total.
        /// </summary>
        public double? IntonationScoreTotal { get; set; }
        /// <summary>
        /// Gets or sets the tempo score total.
        /// </summary>
        public double? TempoScoreTotal { get; set; }
        /// <summary>
        /// Gets or sets the overall score total.
        /// </summary>
        public double OverallScoreTotal { get; set; } = 0.0;
        /// <summary>
        /// Gets the number of processed note feedbacks (processed by method AddNoteFeedback).
        /// </summary>
        public int NoteFeedbackCount { get; protected set; } = 0;

        public abstract void AddNoteFeedback(TFeedback noteFeedback);

        public abstract void Reset();

        /// <summary>
        /// Expected to be called after all notes were added, and again after Reset for a new
        /// session.
        /// </summary>
        public abstract void CalculateScores(WelritoSessionInfo sessionInfo);
    }
}
