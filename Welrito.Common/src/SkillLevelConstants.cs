namespace Welrito.Common
{
    /// <summary>
    /// Constants for skills.
    /// </summary>
    public class SkillLevelConstants
    {
        /// <summary>
        /// Marks a invalid skill evaluation result.
        /// </summary>
        public const int InvalidSkillEvaluationResult = -1;

        /// <summary>
        /// Fallback skill evaluation result.
        /// </summary>
        public const int FallbackSkillEvaluationResult = 0;
    }
}
