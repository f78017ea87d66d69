// Stands in for Android's video player (Welrito.Mobile.Droid's TaltatraVideoViewRendererDroid with its ExoPlayer,
// left out of the build): each TaltatraVideoView that comes on screen gets a player that decodes
// nothing but keeps a position clock over the video's length (repeating when the video says so),
// and reports readiness, position, playing, paused and ended to the view as the Android player does.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Welrito.Mobile.TaltatraVideoPlayer;
using Xamarin.Forms;

namespace Welrito.Host
{
    public sealed class VideoPlayerStandIn : VideoPlayerBase
    {
        private readonly Stopwatch _clock = new Stopwatch();
        private TimeSpan _start;
        private TimeSpan? _duration;
        private bool _repeat;
        private bool _ticking;
        private bool _disposed;

        private VideoPlayerStandIn(TaltatraVideoView videoView) : base(videoView)
        {
        }

        /// <summary>As the renderer does when the view is created: a player for it, set up with the video it shows.</summary>
        public static void Attach(Element element)
        {
            if (element is TaltatraVideoView videoView)
            {
                var player = new VideoPlayerStandIn(videoView);
                videoView.VideoPlayer = player;
                if (videoView.VideoInfo != null)
                {
                    player.ChangeVideo(videoView.VideoInfo);
                }
            }
        }

        private TimeSpan Position => _start + _clock.Elapsed;

        public override void ChangeVideo(VideoInfo videoInfo)
        {
            _clock.Reset();
            _start = videoInfo.InitialTimePlay;
            _duration = videoInfo.Duration;
            _repeat = videoInfo.RepeatMode == VideoRepeatMode.On;
            FormsVideoView.VideoPosition = _start;
            FormsVideoView.ReadyToPlay = true;
            if (videoInfo.AutoPlay)
            {
                Play();
            }
        }

        public override void Play()
        {
            if (_clock.IsRunning)
            {
                return;
            }

            _clock.Start();
            FormsVideoView.VideoPlayState = VideoPlayState.Playing;
            // A video of unknown length never reaches its end here.
            if (_duration != null && !_ticking)
            {
                _ticking = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(100), Tick);
            }
        }

        public override void Pause()
        {
            _clock.Stop();
            FormsVideoView.VideoPlayState = VideoPlayState.Paused;
        }

        public override void Stop() => _clock.Stop();

        public override void DisablePictureInPicture()
        {
        }

        public override Task<bool> SeekToAsync(TimeSpan position)
        {
            var playing = _clock.IsRunning;
            _start = position;
            _clock.Reset();
            if (playing)
            {
                _clock.Start();
            }

            return Task.FromResult(true);
        }

        protected override TimeSpan? GetCurrentPosition() => Position;

        public override void Dispose()
        {
            _disposed = true;
            _clock.Stop();
            base.Dispose();
        }

        // Moves the position on while playing; at the video's end the player starts again or stops and reports it ended.
        private bool Tick()
        {
            _ticking = !_disposed && _clock.IsRunning;
            if (_ticking && _duration is TimeSpan end && Position >= end)
            {
                _start = _repeat ? TimeSpan.Zero : end;
                _clock.Reset();
                if (_repeat)
                {
                    _clock.Start();
                }
                else
                {
                    _ticking = false;
                    FormsVideoView.VideoPosition = end;
                    FormsVideoView.VideoPlayState = VideoPlayState.Ended;
                }
            }

            if (_ticking)
            {
                FormsVideoView.VideoPosition = Position;
            }

            return _ticking;
        }
    }
}
