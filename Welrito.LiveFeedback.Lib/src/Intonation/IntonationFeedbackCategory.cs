/*
 * Pitch verdict for a note: ok, slightly or severely low or high, not ok, or undefined.
 */
namespace Welrito.LiveFeedback.Lib.Intonation
{
    public enum IntonationFeedbackCategory
    {
        Ok,
        LowSlight,
        LowSevere,
        HighSlight,
        HighSevere,
        Nok,

        Undefined
    }
}
