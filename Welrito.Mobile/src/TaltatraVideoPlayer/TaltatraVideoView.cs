/*
 * A Forms view that wraps a platform IVideoPlayer. VideoInfo and the error command flow in from
 * bindings, while duration, position, play state and readiness are OneWayToSource outputs written
 * to the bound source. Play, Pause, Stop, seeking and picture-in-picture are passed to the current
 * player and do nothing when none is set. Setting VideoInfo pushes its duration out and tells the
 * player to change video. The VideoPlayer setter unsubscribes and disposes the previous player
 * whenever a different one is assigned.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Common;
using Xamarin.Forms;

namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public class TaltatraVideoView : View, IDisposable
    {
        public static readonly BindableProperty VideoInfoProperty = BindableProperty.Create(
            nameof(VideoInfo),
            typeof(VideoInfo),
            typeof(TaltatraVideoView),
            default,
            BindingMode.OneWay,
            null,
            OnVideoInfoChanged);

        /// <summary>
        /// OneWayToSource: values set on the view, such as the duration from OnVideoInfoChanged, go
        /// to the bound model and are not read from it.
        /// </summary>
        public static readonly BindableProperty VideoDurationProperty = BindableProperty.Create(
            nameof(VideoDuration),
            typeof(TimeSpan?),
            typeof(TaltatraVideoView),
            default,
            BindingMode.OneWayToSource);

        public static readonly BindableProperty VideoPositionProperty = BindableProperty.Create(
            nameof(VideoPosition),
            typeof(TimeSpan?),
            typeof(TaltatraVideoView),
            default,
            BindingMode.OneWayToSource);

        public static readonly BindableProperty VideoPlayStateProperty = BindableProperty.Create(
            nameof(VideoPlayState),
            typeof(VideoPlayState?),
            typeof(TaltatraVideoView),
            default,
            BindingMode.OneWayToSource);

        public static readonly BindableProperty ReadyToPlayProperty = BindableProperty.Create(
            nameof(ReadyToPlay),
            typeof(bool),
            typeof(TaltatraVideoView),
            default,
            BindingMode.OneWayToSource);

        public static readonly BindableProperty OnErrorOccuredCommandProperty = BindableProperty.Create(
            nameof(OnErrorOccuredCommand),
            typeof(ICommand),
            typeof(TaltatraVideoView),
            default,
            BindingMode.OneWay);

        public const double Fps = 60;

        private IVideoPlayer _videoPlayer;

        public IVideoPlayer VideoPlayer
        {
            // The getter is private, so outside code can only assign a player and must control it
            // through this view's methods.
            private get => _videoPlayer;
            set
            {
                // Reassigning the same instance returns here, which keeps it from being disposed
                // and from getting its handler attached twice.
                if (_videoPlayer == value)
                {
                    return;
                }

                if (_videoPlayer != null)
                {
                    // The old player is detached before disposal so none of its later errors reach
                    // the command.
                    _videoPlayer.OnErrorOccurred -= OnVideoPlayerOnOnErrorOccurred;
                    _videoPlayer.Dispose();
                    _videoPlayer = null;
                }

                // Assigning null leaves the view without a player; the handler is attached only to a real one.
                _videoPlayer = value;
                if (_videoPlayer != null)
                {
                    _videoPlayer.OnErrorOccurred += OnVideoPlayerOnOnErrorOccurred;
                }
            }
        }

        public void Play()
        {
            VideoPlayer?.Play();
        }

        public void Pause()
        {
            VideoPlayer?.Pause();
        }

        public void Stop()
        {
            VideoPlayer?.Stop();
        }

        public void DisablePictureInPicture()
        {
            VideoPlayer?.DisablePictureInPicture();
        }

        public Task<bool> SeekToAsync(TimeSpan position)
        {
            // Without a player, seeking completes with false instead of throwing.
            return VideoPlayer != null ? VideoPlayer.SeekToAsync(position) : Task.FromResult(false);
        }

        private static void OnVideoInfoChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Null or non-VideoInfo values are ignored, so clearing VideoInfo leaves VideoDuration
            // and the player's video unchanged.
            if (!(bindable is TaltatraVideoView videoView) || !(newvalue is VideoInfo newVideoInfo))
            {
                return;
            }

            videoView.VideoDuration = newVideoInfo.Duration;
            // With no player assigned yet the change is not passed on, and the VideoPlayer setter
            // does not call ChangeVideo for a player attached later.
            videoView.VideoPlayer?.ChangeVideo(newVideoInfo);
        }

        public VideoInfo VideoInfo
        {
            get => (VideoInfo)GetValue(VideoInfoProperty);
            set => SetValue(VideoInfoProperty, value);
        }

        public TimeSpan? VideoDuration
        {
            get => (TimeSpan?)GetValue(VideoDurationProperty);
            set => SetValue(VideoDurationProperty, value);
        }

        public TimeSpan? VideoPosition
        {
            get => (TimeSpan?)GetValue(VideoPositionProperty);
            set => SetValue(VideoPositionProperty, value);
        }
        
        public VideoPlayState? VideoPlayState
        {
            get => (VideoPlayState?)GetValue(VideoPlayStateProperty);
            set => SetValue(VideoPlayStateProperty, value);
        }
        
        public bool ReadyToPlay
        {
            get => (bool)GetValue(ReadyToPlayProperty);
            set => SetValue(ReadyToPlayProperty, value);
        }
        
        public ICommand OnErrorOccuredCommand
        {
            get => (ICommand)GetValue(OnErrorOccuredCommandProperty);
            set => SetValue(OnErrorOccuredCommandProperty, value);
        }

        /// <summary>
        /// False when VideoInfo is null.
        /// </summary>
        public bool IsAutoContinue => VideoInfo?.IsAutoContinue ?? default;

        private void OnVideoPlayerOnOnErrorOccurred(string message, Exception exception)
        {
            // Only the exception reaches the command; the message is not passed.
            OnErrorOccuredCommand?.Execute(exception);
        }

        public void Dispose()
        {
            // Playback is stopped before the player is disposed through QuietDispose.
            Stop();
            _videoPlayer?.QuietDispose();
        }
    }
}
