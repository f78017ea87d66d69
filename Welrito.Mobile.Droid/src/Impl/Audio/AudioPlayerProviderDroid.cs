/*
 * Factory that answers each IAudioPlayerProvider request with a new Android player: music from raw
 * bytes, prebeat from a bpm, and metronome from a bpm and a beat count per measure. Nothing is
 * cached between calls.
 */
using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class AudioPlayerProviderDroid : IAudioPlayerProvider
    {
        public IAudioPlayer CreateMusicPlayer(float playbackRate, float relativePlaybackVolume, byte[] data)
        {
            return new MusicPlayerDroid(playbackRate, relativePlaybackVolume, data);
        }

        public IAudioPlayer CreatePrebeatPlayer(int bpm, float relativePlaybackVolume)
        {
            return new PrebeatPlayerDroid(bpm, relativePlaybackVolume);
        }

        public IAudioPlayer CreateMetronomePlayer(int bpm, int beatsPerMeasure, float relativePlaybackVolume)
        {
            return new MetronomePlayerDroid(bpm, beatsPerMeasure, relativePlaybackVolume);
        }
    }
}
