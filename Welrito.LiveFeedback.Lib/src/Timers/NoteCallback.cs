/*
 * Callback receiving the index of a note.
 */
namespace Welrito.LiveFeedback.Lib.Timers
{
    public delegate void NoteCallback(int index);
}
