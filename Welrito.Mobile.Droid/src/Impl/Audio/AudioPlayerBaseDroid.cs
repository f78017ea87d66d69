/*
 * Base for the MediaPlayer-backed players in this namespace. Each subclass constructor creates and
 * prepares AudioPlayer, calls PreheatAudioPlayer and only then sets PlayerReady. Start, Pause,
 * SeekTo and InternalStop check the player for null first and log failures instead of throwing.
 * PlayAsync starts playback and returns a task that finishes on completion, error or cancellation.
 * Dispose stops and releases the player under a lock and sets it to null, after which these calls
 * only log the missing player.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Media;
using Java.Lang;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;

namespace Welrito.Mobile.Droid.Impl.Audio
{
    public abstract class AudioPlayerBaseDroid : AudioPlayerBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by subclass constructors and nulled by Dispose, so it is checked for null before
        /// use.
        /// </summary>
        protected MediaPlayer AudioPlayer;
        /// <summary>
        /// Guards Dispose so that two threads cannot both release the same player.
        /// </summary>
        private readonly object _disposeLock = new object();

        protected AudioPlayerBaseDroid(float playbackRate, float relativePlaybackVolume)
            : base(playbackRate, relativePlaybackVolume) {}

        protected void PreheatAudioPlayer()
        {
            Logger.Debug("Preheating audio player ({0}).", GetType().Name);
            if (!CheckAudioPlayer()) return;

            // Runs one start and stop cycle. Prepare and SeekTo(0) then return the player to the
            // prepared state at position 0, because a stopped MediaPlayer must be prepared again
            // before it can start.
            AudioPlayer.Start();
            AudioPlayer.Stop();
            AudioPlayer.Prepare();
            AudioPlayer.SeekTo(0);
        }

        public override Task PlayAsync(double? startTime, CancellationToken cancellationToken = new CancellationToken())
        {
            // Start returns false when the player is missing, not ready or already playing, and
            // the returned task is then already complete.
            if (!Start(startTime))
            {
                return Task.CompletedTask;
            }

            var tcs = new TaskCompletionSource<bool>();

            // Cancellation stops playback and then completes the task with false, even if Stop
            // throws.
            cancellationToken.Register(() =>
                                       {
                                           try
                                           {
                                               Stop();
                                           }
                                           finally
                                           {
                                               tcs.TrySetResult(false);
                                           }
                                       });

            if (!CheckAudioPlayer()) return Task.CompletedTask;

            // Completion, error and cancellation all use TrySetResult, so whichever comes first
            // completes the task and the later ones are ignored. These handlers are added again on
            // every PlayAsync call.
            AudioPlayer.Completion += (sender, args) => tcs.TrySetResult(false);
            AudioPlayer.Error += (sender, args) => tcs.TrySetResult(false);

            return tcs.Task;
        }

        public override bool Start(double? startTime)
        {
            try
            {
                if (!CheckAudioPlayer()) return false;
                // A second Start while the player is already playing returns false rather than
                // restarting it.
                if (!PlayerReady || AudioPlayer.IsPlaying) return false;

                AudioPlayer.Start();
                Logger.Debug("Audio player started ({0}).", GetType().Name);
                return true;
            }
            catch (IllegalStateException ex)
            {
                Logger.Error(ex, "Error while checking state of audio player.");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "Error while starting audio player.");
            }

            return false;
        }

        private bool CheckAudioPlayer()
        {
            if (AudioPlayer != null) return true;

            var ex = new AudioPlayerNullException("AudioPlayer is null");
            Logger.Error(ex, "AudioPlayer is null");
            return false;
        }

        protected override void InternalStop()
        {
            try
            {
                if (!CheckAudioPlayer()) return;
                // Only a playing player is stopped and rewound. A paused or idle player is left at
                // its current position.
                if (AudioPlayer?.IsPlaying == false) return;

                AudioPlayer?.Stop();
                // Prepare after Stop returns the player to the prepared state, and SeekTo(0)
                // rewinds it so the next Start plays from the beginning.
                AudioPlayer?.Prepare();
                AudioPlayer?.SeekTo(0);
                Logger.Debug("Audio player stopped ({0}).", GetType().Name);
            }
            catch (IllegalStateException ex)
            {
                Logger.Error(ex, "Error while checking state of audio player.");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "Error while stopping audio player.");
            }
        }

        public override void Pause()
        {
            try
            {
                if (!CheckAudioPlayer()) return;
                if (!AudioPlayer.IsPlaying) return;

                AudioPlayer.Pause();
                Logger.Debug("Audio player paused ({0}).", GetType().Name);
            }
            catch (IllegalStateException ex)
            {
                Logger.Error(ex, "Error while checking state of audio player.");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "Error while pausing audio player.");
            }
        }

        public override void SeekTo(long positionInMilliseconds)
        {
            try
            {
                // A position of 3,000,000,000 ms is clamped to int.MaxValue instead of wrapping to
                // a negative value in the cast.
                if (!CheckAudioPlayer()) return;

                // MediaPlayer takes the position as an int of milliseconds.
                AudioPlayer.SeekTo((int)Math.Min(positionInMilliseconds, int.MaxValue));
            }
            catch (IllegalStateException ex)
            {
                Logger.Error(ex, "Error while checking state of audio player.");
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "Error while seeking audio player.");
            }
        }

        public override double GetDeviceCurrentTime()
        {
            // Always returns 0.0; no device clock is read here.
            return 0.0;
        }

        /// <summary>
        /// Disposes the player and frees up all used resources. The player can no longer be used
        /// after being disposed.
        /// </summary>
        /// <remarks>
        /// Dispose should be called on a background thread
        /// as it and its dependencies don't exhibit consistent behavior wrt deadlocks on main thread
        /// in all situations.
        /// </remarks>
        public override void Dispose()
        {
            // Double-checked. The unlocked test skips the lock for a player that is already
            // disposed, and the locked test keeps a second thread from releasing it again.
            if (AudioPlayer == null) return;

            lock (_disposeLock)
            {
                if (AudioPlayer == null) return;

                // Clearing PlayerReady before stopping makes any later Start call return false.
                PlayerReady = false;
                Stop();
                AudioPlayer.Release();
                AudioPlayer.QuietDispose();
                AudioPlayer = null;

                Logger.Debug("Audio player disposed ({0}).", GetType().Name);
            }
        }
    }

    /// <summary>
    /// Created and logged by CheckAudioPlayer when the player is null, never thrown.
    /// </summary>
    internal class AudioPlayerNullException : MessageOnlyException
    {
        public AudioPlayerNullException(string message) : base(message)
        {
        }
    }
}
