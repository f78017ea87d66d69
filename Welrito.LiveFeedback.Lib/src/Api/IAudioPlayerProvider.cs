/*
 * Creates the three kinds of audio player: music from raw audio bytes, and prebeat and metronome
 * from a bpm tempo.
 */
namespace Welrito.LiveFeedback.Lib.Api
{
    public interface IAudioPlayerProvider
    {
        IAudioPlayer CreateMusicPlayer(float playbackRate, float relativePlaybackVolume, byte[] data);
        IAudioPlayer CreatePrebeatPlayer(int bpm, float relativePlaybackVolume);
        IAudioPlayer CreateMetronomePlayer(int bpm, int beatsPerMeasure, float relativePlaybackVolume);
    }
}
