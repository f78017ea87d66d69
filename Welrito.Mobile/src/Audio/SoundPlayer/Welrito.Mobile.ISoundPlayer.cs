/*
 * Contract for a disposable player that is set up with file names, volume and looping, then plays
 * or stops sounds by file name.
 */
using System;
using System.Threading.Tasks;

namespace Welrito.Mobile.Audio.SoundPlayer
{
    /// <summary>
    /// Plays sounds.
    /// </summary>
    public interface ISoundPlayer : IDisposable
    {
        Task PlayAsync(string fileName, bool activatePlaybackAudioSession);

        void Stop(string fileName);

        void StopAll();

        Task<bool> InitializeAsync(string[] fileName, float volume, bool loop);

        void ActivateAudioSession();
    }
}
