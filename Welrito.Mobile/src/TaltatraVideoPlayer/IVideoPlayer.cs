/*
 * Disposable player control: play, pause, stop, seek with a bool result, video switching,
 * picture-in-picture off, and an error event.
 */
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public interface IVideoPlayer : IDisposable
    {
        event VideoErrorHandler OnErrorOccurred;

        void Play();

        void Pause();

        void Stop();

        void DisablePictureInPicture();

        Task<bool> SeekToAsync(TimeSpan position);

        void ChangeVideo(VideoInfo videoInfo);
    }
}
