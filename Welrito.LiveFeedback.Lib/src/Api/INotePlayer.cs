/*
 * Disposable player sounding a MIDI note for a given millisecond duration.
 */
using System;

namespace Welrito.LiveFeedback.Lib.Api
{
    public interface INotePlayer : IDisposable
    {
        void Play(int midiNote, double durationInMilliseconds);
    }
}
