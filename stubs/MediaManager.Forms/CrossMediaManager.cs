// Stand-in for Plugin.MediaManager's CrossMediaManager (not served). There is no media output here:
// the player decodes nothing, but it keeps its state (Stopped, Playing, Paused) and a position clock
// that runs while it plays, and reports both through StateChanged and PositionChanged (about once a
// second while playing). The length of a medium is not known, so the position is not capped.
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using MediaManager.Playback;
using MediaManager.Player;

namespace MediaManager
{
    public static class CrossMediaManager
    {
        private static readonly Lazy<MediaManagerImplementation> Implementation =
            new Lazy<MediaManagerImplementation>(() => new MediaManagerImplementation());

        public static IMediaManager Current => Implementation.Value;

        internal static MediaManagerImplementation Player => Implementation.Value;
    }

    public interface IMediaManager
    {
        event EventHandler<StateChangedEventArgs> StateChanged;

        event EventHandler<PositionChangedEventArgs> PositionChanged;

        MediaPlayerState State { get; }

        /// <summary>Plays the current medium; does nothing without one.</summary>
        Task Play();

        Task Pause();

        Task PlayPause();

        /// <summary>Stops and goes back to the start.</summary>
        Task Stop();

        Task SeekTo(TimeSpan position);
    }

    internal class MediaManagerImplementation : IMediaManager
    {
        private readonly object _gate = new object();
        private readonly Stopwatch _clock = new Stopwatch();
        private TimeSpan _positionAtClockStart;
        private Timer _positionTimer;
        private string _source;

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public MediaPlayerState State { get; private set; } = MediaPlayerState.Stopped;

        /// <summary>
        /// Unlike the library, which reads the position from the native player, this position is
        /// clock time: the offset kept at the last stop or seek, plus the stopwatch's elapsed time.
        /// For example, a seek to 30 s and then 5 s of play gives 35 s.
        /// </summary>
        private TimeSpan Position => _positionAtClockStart + _clock.Elapsed;

        /// <summary>Takes a new medium (a URL or path) and plays it from the start; null stops.</summary>
        internal Task Play(string source)
        {
            lock (_gate)
            {
                _source = source;
                StopClock();
                _positionAtClockStart = TimeSpan.Zero;
                if (State == MediaPlayerState.Playing)
                {
                    // So that Play below starts the new medium's clock.
                    State = MediaPlayerState.Paused;
                }
            }

            return source == null ? Stop() : Play();
        }

        public Task Play()
        {
            lock (_gate)
            {
                if (_source == null || State == MediaPlayerState.Playing)
                {
                    return Task.CompletedTask;
                }

                _clock.Start();
                _positionTimer = new Timer(_ => PositionChanged?.Invoke(this, new PositionChangedEventArgs(Position)), null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            }

            SetState(MediaPlayerState.Playing);
            return Task.CompletedTask;
        }

        public Task Pause()
        {
            lock (_gate)
            {
                if (State != MediaPlayerState.Playing)
                {
                    return Task.CompletedTask;
                }

                StopClock();
            }

            SetState(MediaPlayerState.Paused);
            return Task.CompletedTask;
        }

        public Task PlayPause() => State == MediaPlayerState.Playing ? Pause() : Play();

        public Task Stop()
        {
            lock (_gate)
            {
                StopClock();
                _positionAtClockStart = TimeSpan.Zero;
                if (State == MediaPlayerState.Stopped)
                {
                    return Task.CompletedTask;
                }
            }

            SetState(MediaPlayerState.Stopped);
            return Task.CompletedTask;
        }

        public Task SeekTo(TimeSpan position)
        {
            lock (_gate)
            {
                _positionAtClockStart = position < TimeSpan.Zero ? TimeSpan.Zero : position;
                if (_clock.IsRunning)
                {
                    _clock.Restart();
                }
                else
                {
                    _clock.Reset();
                }
            }

            PositionChanged?.Invoke(this, new PositionChangedEventArgs(Position));
            return Task.CompletedTask;
        }

        private void StopClock()
        {
            _positionTimer?.Dispose();
            _positionTimer = null;
            _positionAtClockStart = Position;
            _clock.Reset();
        }

        private void SetState(MediaPlayerState state)
        {
            State = state;
            StateChanged?.Invoke(this, new StateChangedEventArgs(state));
        }
    }
}

namespace MediaManager.Player
{
    /// <summary>
    /// There are only three states here. The library's MediaPlayerState also has Loading, Buffering
    /// and Failed, which this player never enters.
    /// </summary>
    public enum MediaPlayerState
    {
        Stopped,
        Playing,
        Paused,
    }
}

namespace MediaManager.Playback
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(MediaPlayerState state)
        {
            State = state;
        }

        public MediaPlayerState State { get; }
    }

    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(TimeSpan position)
        {
            Position = position;
        }

        public TimeSpan Position { get; }
    }
}
