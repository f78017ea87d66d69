/*
 * Which way a note missed: too low or too high.
 */
namespace Welrito.LiveFeedback.Lib.NotePicker
{
    public enum NoteFailDirection
    {
        TooLow,
        TooHigh,
    }
}
