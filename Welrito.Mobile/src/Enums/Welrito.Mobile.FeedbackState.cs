namespace Welrito.Mobile.Enums
{
    /// <summary>
    /// Every song should have at least 3 & Max 4 states with different colors, behavior.
    /// </summary>
    public enum FeedbackState
    {
        /// <summary>
        /// Unanswered is 0, so a default state reads as Unanswered; the later values rise with
        /// accuracy.
        /// </summary>
        Unanswered = 0,

        /// <summary>
        /// State used before the accuracy exceeded 25.0%
        /// </summary>
        Sad = 1,

        /// <summary>
        /// state used between 25.0 - 74.9%
        /// </summary>
        Normal = 2,

        /// <summary>
        /// used between 75.0 - 99.9%
        /// </summary>
        Happy = 3
    }
}
