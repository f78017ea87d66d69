/*
 * Creates a note player for an instrument group's distinct MIDI notes.
 */
using System.Collections.Generic;

namespace Welrito.LiveFeedback.Lib.Api
{
    public interface INotePlayerProvider
    {
        INotePlayer CreateNotePlayer(string instrumentGroup, List<int> distinctMidiNotes);
    }
}
