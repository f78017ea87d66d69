using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;

namespace Welrito.LiveFeedback.Lib.AbstractBaseImpls
{
    /// <summary>
    /// Per-note feedback holding rhythm and intonation results.
    /// </summary>
    public abstract class NoteFeedbackBase : INoteFeedback
    {
        /// <summary>
        /// Gets the intonation feedback. This property is read-only for the consumer of this class.
        /// </summary>
        public IntonationFeedback IntonationFeedback { get; protected set; }
        /// <summary>
        /// Gets the rhythm feedback. This property is read-only for the consumer of this class.
        /// </summary>
        public RhythmFeedback RhythmFeedback { get; protected set; }
        /// <summary>
        /// Gets a value indicating whether the sung note (audio) was detected and unambiguously assigned to a tone (score), and the rated feedback can therefore be relied upon.
        /// </summary>
        public bool WasTonePlayed { get; set; } = false;

        /// <summary>
        /// Null checks allow the call before the feedback objects are created.
        /// </summary>
        protected void SetAllFeedbackCategoriesToUndefined()
        {
            if(IntonationFeedback != null)
                IntonationFeedback.FeedbackCategory = IntonationFeedbackCategory.Undefined;

            if (RhythmFeedback != null)
                RhythmFeedback.FeedbackCategory = RhythmFeedbackCategory.Undefined;
        }

        /// <summary>
        /// Implementations fill both feedback objects and should set WasTonePlayed when the result
        /// can be relied on.
        /// </summary>
        public abstract void CalculateScores();
    }
}
