using System;

using System.Threading.Tasks;

namespace Welrito.Mobile.AudioPlayerLifecycle
{
    /// <summary>
    /// Manager instance should be created by DI and be re-used for all audio playback of the current session
    /// </summary>
    public interface IAudioPlaybackLivecycleManager
    {
        /// <summary>
        /// Cancels playback AND already scheduled task
        /// </summary>
        Task PlayAsync(string soloTrackUrl, string backingTrackUrl, Action downloadCompleted = null);

        /// <summary>
        /// Stops playback and scheduled task.
        /// </summary>
        void StopPlayback();
    }
}
