/*
 * Factory that returns a new NotePlayerDroid for each call. Any setup error from that player's
 * constructor reaches the caller.
 */
using Welrito.LiveFeedback.Lib.Api;
using System.Collections.Generic;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class NotePlayerProviderDroid : INotePlayerProvider
    {
        public INotePlayer CreateNotePlayer(string instrumentGroup, List<int> distinctMidiNotes)
        {
            return new NotePlayerDroid(instrumentGroup, distinctMidiNotes);
        }
    }
}
