/*
 * Base for platform video players tied to one TaltatraVideoView. Derived classes implement
 * playback and call ReportErrorOccurred, which raises OnErrorOccurred. The constructor subscribes
 * a logging handler so reported errors are logged, and Dispose removes it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using NLog;

namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public abstract class VideoPlayerBase : IVideoPlayer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected readonly TaltatraVideoView FormsVideoView;

        public event VideoErrorHandler OnErrorOccurred;

        protected VideoPlayerBase(TaltatraVideoView videoView)
        {
            // A null view throws at construction, so derived classes can use FormsVideoView
            // without checks.
            FormsVideoView = videoView ?? throw new NullReferenceException("videoView");
            OnErrorOccurred += OnVideoErrorHandler;
        }

        private void OnVideoErrorHandler(string message, Exception e)
        {
            Logger.Error(e, message);
        }

        public abstract void Play();

        public abstract void Pause();

        public abstract void Stop();

        public abstract void DisablePictureInPicture();

        public abstract Task<bool> SeekToAsync(TimeSpan position);

        public abstract void ChangeVideo(VideoInfo videoInfo);

        protected abstract TimeSpan? GetCurrentPosition();
        
        public virtual void Dispose()
        {
            // Overrides should call this base so the logging handler is removed.
            OnErrorOccurred -= OnVideoErrorHandler;
        }

        protected void ReportErrorOccurred(string message, Exception exception)
        {
            // Handlers run in subscription order, the logging one first. The null check keeps a
            // report with no subscribers from throwing.
            OnErrorOccurred?.Invoke(message, exception);
        }
    }
}
