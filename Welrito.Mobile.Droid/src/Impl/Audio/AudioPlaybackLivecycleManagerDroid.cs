/*
 * Android form of the audio playback lifecycle manager: it only hands its player provider and
 * download manager to the base class, and activating an audio session does nothing here.
 */
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.AudioPlayerLifecycle;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public class AudioPlaybackLivecycleManagerDroid : AbstractAudioPlaybackLivecycleManager
    {
        public AudioPlaybackLivecycleManagerDroid(IAudioPlayerProvider audioPlayerProvider, IFileDownloadManager fileDownloadManager)
        : base(audioPlayerProvider, fileDownloadManager)
        {
        }

        protected override void InternalActivateAudioSession()
        {
        }
    }
}
