/*
 * Contracts for a metronome player that plays optional clicks while starting a supplied timer, a
 * provider that builds one from tempo, pre-beat count and click tone, and the click waveforms.
 */
using System;
using Welrito.LiveFeedback.Lib.Timers;

namespace Welrito.LiveFeedback.Lib.Api
{
    public interface IMetronomePlayer: IDisposable
    {
        void PlayAndStartTimer(bool playMetronomeClicks, ITimer timer);
        void Stop();
    }

    public interface IMetronomePlayerProvider
    {
        IMetronomePlayer CreateClickQueueMetronomePlayer(int bpm, int numberOfPreBeats, float frequency, float duratioInMillis, WaveForm waveForm);
    }

    public enum WaveForm
    {
        Sine,
        Triangle,
        Sawtooth,
        Square
    };
}
