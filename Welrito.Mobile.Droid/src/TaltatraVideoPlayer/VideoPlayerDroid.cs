/*
 * Wraps one ExoPlayerSlim instance for a TaltatraVideoView. It turns VideoInfo into player
 * settings, and turns player events into the view's duration, position, ready flag and play state.
 * The constructor builds a delegating listener, then hands listener registration, view attachment,
 * source loading, autoplay and repeat setup to the main thread. An exception raised while
 * constructing is reported and disposal is started. Commands to the player and writes to view
 * properties go through MainThread. DisposeAsync undoes the setup: it stops the player, detaches
 * the view if it is still alive, removes the listener, then closes and disposes the player.
 */
namespace Welrito.Mobile.Droid.TaltatraVideoPlayer
{
    using Android.Content;
    using Android.Views;
    using Com.Taltatra.Exoplayerslim;
    using NLog;
    using Welrito.Common;
    using Welrito.Mobile.TaltatraVideoPlayer;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using ARatio = Welrito.Mobile.TaltatraVideoPlayer.AspectRatio;
    using RepMode = Welrito.Mobile.TaltatraVideoPlayer.VideoRepeatMode;
    using TVideoView = Welrito.Mobile.TaltatraVideoPlayer.TaltatraVideoView;

    public sealed class VideoPlayerDroid : VideoPlayerBase, IAsyncDisposable
    {
        /// <summary>
        /// Playback state values matched by PlaybackStateChangedHandler; the handler's switch
        /// ignores any other state.
        /// </summary>
        private const int PlaybackStateReady = 3;
        private const int PlaybackStateEnded = 4;

        /// <summary>
        /// Resize-mode values that ConvertAspectRatio hands to AttachPlayerView.
        /// </summary>
        private const int ResizeModeFit = 0;
        private const int ResizeModeFill = 3;
        private const int ResizeModeZoom = 4;

        /// <summary>
        /// Repeat-mode values that ConvertRepeatMode assigns to the player's RepeatMode.
        /// </summary>
        private const int RepeatModeOff = 0;
        private const int RepeatModeOne = 1;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IExoPlayerSlim _player;
        private readonly View _nativeVideoView;
        private readonly ExoPlayerDelegatingListener _exoPlayerDelegatingListener;

        /// <summary>
        /// Set once a positive duration has been pushed to the view, so later ready states only
        /// update the position. For example, if the first ready state reports a duration of 0, the
        /// next ready state tries again.
        /// </summary>
        private bool _durationReported;

        public VideoPlayerDroid(TVideoView videoView, View nativeVideoView, VideoInfo videoInfo, Context context)
            : base(videoView)
        {
            try
            {
                _player = ExoPlayerSlimFactory.Create(context);
                // A null view or VideoInfo throws inside the try, so it lands in the catch below
                // rather than escaping the constructor.
                _nativeVideoView = nativeVideoView ?? throw new NullReferenceException($"{nameof(nativeVideoView)}");

                if (videoInfo == null)
                {
                    throw new NullReferenceException($"{nameof(videoInfo)}");
                }

                _exoPlayerDelegatingListener = new ExoPlayerDelegatingListener
                {
                    PlayerErrorHandler = error => ReportErrorOccurred("error reported by player event listener", error),
                    PlaybackStateChangedHandler = playbackState =>
                    {
                        switch (playbackState)
                        {
                            case PlaybackStateReady:
                                // Duration is in milliseconds, so 90000 becomes a VideoDuration of
                                // 1:30. Values that are not positive are skipped and retried on a
                                // later ready state.
                                if (!_durationReported && _player.Duration > 0)
                                {
                                    var duration = TimeSpan.FromMilliseconds(_player.Duration);
                                    MainThread.BeginInvokeOnMainThread(() => videoView.VideoDuration = duration);
                                    _durationReported = true;
                                }

                                // The position is read when the event fires and is applied later
                                // on the main thread, together with setting ReadyToPlay.
                                var position = TimeSpan.FromMilliseconds(_player.CurrentPosition);
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    FormsVideoView.VideoPosition = position;
                                    FormsVideoView.ReadyToPlay = true;
                                });
                                break;

                            case PlaybackStateEnded:
                                MainThread.BeginInvokeOnMainThread(() =>
                                    videoView.VideoPlayState = VideoPlayState.Completed);
                                break;
                        }
                    },
                    PlayingChangedHandler = isPlaying =>
                    {
                        // Any change to not playing, including a pause, is reported to the view as
                        // Stopped.
                        if (isPlaying)
                        {
                            MainThread.BeginInvokeOnMainThread(() => videoView.VideoPlayState = VideoPlayState.Playing);
                        }
                        else
                        {
                            MainThread.BeginInvokeOnMainThread(() =>
                                videoView.VideoPlayState = VideoPlayState.Stopped);
                        }
                    },
                };

                // Setup is handed to the main thread without waiting. The listener is added before
                // the source is loaded, so its events cover the initial load.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    _player.AddListener(_exoPlayerDelegatingListener);
                    _player.AttachPlayerView(_nativeVideoView, false, ConvertAspectRatio(videoInfo.AspectRatio));
                    _player.InitializeFromUrl(videoInfo.SourceUri.ToString());
                    _player.PlayWhenReady = videoInfo.AutoPlay;
                    _player.RepeatMode = ConvertRepeatMode(videoInfo.RepeatMode);
                });
            }
            catch (Exception exception)
            {
                // The failure is passed to ReportErrorOccurred, then disposal starts so that
                // whatever was created gets released.
                ReportErrorOccurred("exception during android player init", exception);
                DisposeAsync();
            }
        }

        public override void Play()
        {
            // Play shows the view again after Stop hid it, then sets PlayWhenReady so playback
            // starts once the player is ready.
            if (_nativeVideoView != null)
            {
                MainThread.BeginInvokeOnMainThread(() => _nativeVideoView.Visibility = ViewStates.Visible);
            }

            if (_player != null)
            {
                MainThread.BeginInvokeOnMainThread(() => _player.PlayWhenReady = true);
            }
        }

        public override void Pause()
        {
            if (_player != null)
            {
                MainThread.BeginInvokeOnMainThread(() => _player.PlayWhenReady = false);
            }
        }

        public override void Stop()
        {
            // Stop is Pause plus hiding the native view; the player itself is not stopped here,
            // and Play can resume it.
            Pause();

            if (_nativeVideoView != null)
            {
                MainThread.BeginInvokeOnMainThread(() => _nativeVideoView.Visibility = ViewStates.Gone);
            }
        }

        /// <summary>
        /// The cast truncates fractional milliseconds, so 1.5 ms seeks to 1 ms. The result is true
        /// once the main-thread call completes.
        /// </summary>
        public override async Task<bool> SeekToAsync(TimeSpan position)
        {
            await MainThread.InvokeOnMainThreadAsync(() => _player.SeekTo((long)position.TotalMilliseconds));
            return true;
        }

        public async ValueTask DisposeAsync()
        {
            // Base disposal runs first. The null checks below cover a constructor that failed
            // before assigning the player or the listener.
            Dispose();
            try
            {
                await MainThread.InvokeOnMainThreadAsync(() => _player?.Stop(true));
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "something went wrong when stopping player in Dispose()");
            }

            if (_nativeVideoView != null)
            {
                bool isDisposed;
                try
                {
                    // Reading Width acts as a probe: an ObjectDisposedException means the view is
                    // already disposed, so detaching is skipped.
                    _ = _nativeVideoView.Width;
                    isDisposed = false;
                }
                catch (ObjectDisposedException)
                {
                    isDisposed = true;
                }

                if (!isDisposed)
                {
                    try
                    {
                        await MainThread.InvokeOnMainThreadAsync(() =>
                            _player.DetachPlayerView(_nativeVideoView));
                    }
                    catch (Exception exception)
                    {
                        Logger.Warn(exception, "something went wrong during player view detachment in Dispose()");
                    }
                }
            }

            // The listener is removed on the main thread before the listener and player are
            // disposed. The player is closed first when it implements ICloseable.
            await MainThread.InvokeOnMainThreadAsync(() => _player?.RemoveListener(_exoPlayerDelegatingListener));
            _exoPlayerDelegatingListener?.QuietDispose();
            (_player as Java.IO.ICloseable)?.Close();
            _player?.QuietDispose();
        }

        protected override async Task<TimeSpan?> GetCurrentPositionAsync()
        {
            // CurrentPosition is read on the main thread in milliseconds, so 2500 becomes 2.5
            // seconds.
            var result = await MainThread.InvokeOnMainThreadAsync(() => _player.CurrentPosition);
            return TimeSpan.FromMilliseconds(result);
        }

        /// <summary>
        /// ContentCrop maps to zoom and DistortedFill maps to fill; any other value throws, which
        /// the constructor catch turns into a reported error.
        /// </summary>
        private static int ConvertAspectRatio(ARatio aspectRatio)
        {
            switch (aspectRatio)
            {
                case ARatio.ContentCrop: return ResizeModeZoom;
                case ARatio.DistortedFill: return ResizeModeFill;
                default: throw new ArgumentOutOfRangeException(nameof(aspectRatio), aspectRatio, null);
            }
        }

        /// <summary>
        /// RepeatOff maps to RepeatModeOff and Repeat maps to RepeatModeOne. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static int ConvertRepeatMode(RepMode repeatMode)
        {
            switch (repeatMode)
            {
                case RepMode.RepeatOff: return RepeatModeOff;
                case RepMode.Repeat: return RepeatModeOne;
                default: throw new ArgumentOutOfRangeException(nameof(repeatMode), repeatMode, null);
            }
        }
    }
}
