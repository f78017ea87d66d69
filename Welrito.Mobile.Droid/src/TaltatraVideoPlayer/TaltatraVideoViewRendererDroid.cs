/*
 * Hosts the ExoPlayer-based native view for a TaltatraVideoView and keeps one VideoPlayerDroid
 * bound to that view and element. The overridden hooks create the native view on the main thread,
 * build a player for the element's VideoInfo in SetupAsync, and release the player and view in
 * TeardownAsync and DestructNativeControlAsync. When VideoInfo changes, the old player is disposed
 * before a new one is created and assigned to the element's VideoPlayer. Each disposal also sets
 * the element's ReadyToPlay to false.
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
    using System.ComponentModel;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    public class TaltatraVideoViewRendererDroid : LifecycleAwareViewRendererDroid<TaltatraVideoView, View>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private View _nativePlayerView;
        private VideoPlayerDroid _videoPlayer;

        public TaltatraVideoViewRendererDroid(Context context)
            : base(context)
        {
        }

        protected override async Task<View> InitializeNativeControlAsync()
        {
            if (Context == null)
            {
                return null;
            }

            // The factory runs on the main thread. A NotSupportedException or
            // MissingMethodException is logged, and null is stored and returned instead of the
            // exception spreading.
            _nativePlayerView = await MainThread.InvokeOnMainThreadAsync(() =>
            {
                try
                {
                    return ExoPlayerSlimViewFactory.Create(Context);
                }
                catch (NotSupportedException exception)
                {
                    Logger.Error(exception, "Creating an instance of the exo player resulted to an exception.");
                    return null;
                }
                catch (MissingMethodException exception)
                {
                    Logger.Error(exception, "Creating an instance of the exo player resulted to an exception.");
                    return null;
                }
            });
            return _nativePlayerView;
        }

        protected override async Task SetupAsync(TaltatraVideoView element)
        {
            if (Context == null)
            {
                return;
            }

            var videoInfo = element.VideoInfo;
            if (videoInfo != null)
            {
                // Disposing first keeps at most one player attached to the native view at a time,
                // and the element is then given the player that is now live.
                await DisposePlayerAsync();
                _videoPlayer = new VideoPlayerDroid(element, _nativePlayerView, videoInfo, Context);
                element.VideoPlayer = _videoPlayer;
            }
        }

        /// <summary>
        /// Exceptions after the first await are not seen by the caller of this async void handler.
        /// Reading Context can throw ObjectDisposedException once the renderer is disposed; that
        /// case is logged and ends the handler.
        /// </summary>
        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            try
            {
                if (Context == null)
                {
                    return;
                }
            }
            catch (ObjectDisposedException exception)
            {
                Logger.Warn(exception, "context was disposed when ElementOnPropertyChanged was still running");
                return;
            }

            if (e.PropertyName == TaltatraVideoView.VideoInfoProperty.PropertyName)
            {
                // The old player is disposed even when the new VideoInfo is null, which leaves
                // ReadyToPlay false and no new player created.
                await DisposePlayerAsync();

                var videoInfo = Element.VideoInfo;
                if (videoInfo != null)
                {
                    _videoPlayer = new VideoPlayerDroid(Element, _nativePlayerView, videoInfo, Context);
                    Element.VideoPlayer = _videoPlayer;
                }
            }
        }

        protected override async Task TeardownAsync(TaltatraVideoView element)
        {
            await DisposePlayerAsync();
        }

        protected override async Task DestructNativeControlAsync()
        {
            // The view is disposed and cleared before the player, and any exception from that
            // disposal is logged instead of escaping.
            _nativePlayerView.QuietDispose((exception, message) => Logger.Error(exception, message));
            _nativePlayerView = null;

            await DisposePlayerAsync();
        }

        private async Task DisposePlayerAsync()
        {
            if (_videoPlayer != null)
            {
                await _videoPlayer.QuietDisposeAsync((exception, message) => Logger.Error(exception, message));
                _videoPlayer = null;
            }

            if (Element != null)
            {
                Element.ReadyToPlay = false;
            }
        }
    }
}
