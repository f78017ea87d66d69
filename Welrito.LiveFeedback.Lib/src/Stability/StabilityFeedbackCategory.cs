/*
 * Two stability feedback categories with fixed numbers; an unset value reads as Available.
 */
namespace Welrito.LiveFeedback.Lib.Stability
{
    public enum StabilityFeedbackCategory
    {
        Available = 0,
        Undefined = 1, 
    }
}
