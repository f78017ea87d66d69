/*
 * Timing verdict for a note: ok, slightly or severely early or late, not ok, or undefined.
 */
namespace Welrito.LiveFeedback.Lib.Rhythm
{
    public enum RhythmFeedbackCategory
    {
        Ok,
        EarlySlight,
        EarlySevere,
        LateSlight,
        LateSevere,
        Nok,

        Undefined
    }
}
