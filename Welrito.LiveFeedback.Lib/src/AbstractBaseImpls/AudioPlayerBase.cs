/*
 * Base for audio players: clamps rate and volume at construction and adds a one-shot timed stop on
 * top of the subclass's Start and InternalStop. Stop disposes any pending stop timer before
 * calling InternalStop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.LiveFeedback.Lib.AbstractBaseImpls
{
    public abstract class AudioPlayerBase : IAudioPlayer, IDisposable
    {
        protected float PlaybackVolume;
        protected float PlaybackRate;
        protected Timer PlaybackTimer;
        protected volatile bool PlayerReady;
        protected AudioPlayerBase(float playbackRate, float relativePlaybackVolume)
        {
            // Rate is clamped to 0.5–2 and volume to 0–1; e.g. a requested rate of 3 becomes 2 and
            // a volume of -0.2 becomes 0.
            this.PlaybackRate = Math.Max(Math.Min(playbackRate, 2f), 0.5f);
            this.PlaybackVolume = Math.Max(Math.Min(relativePlaybackVolume, 1f), 0f);
        }
        public void StartNowAndStopAfter(int playbackDurationInMilliseconds)
        {
            Start(null);
            PlaybackTimer = new Timer((state) =>
            {
                Stop();
                PlaybackTimer?.Dispose();
            });
            // Fires once after the duration, since the period is Timeout.Infinite.
            PlaybackTimer.Change(playbackDurationInMilliseconds, Timeout.Infinite);
        }
        public void Stop()
        {
            PlaybackTimer?.Dispose();
            InternalStop();
        }

        public abstract void Pause();

        public abstract void SeekTo(long positionInMilliseconds);

        public abstract Task PlayAsync(double? startTime, CancellationToken cancellationToken = default);

        public abstract bool Start(double? startTime);

        protected abstract void InternalStop();

        /// <summary>
        /// E.g. 80 bpm (at or below 96) gives 80/64 = 1.25; 120 bpm gives 120/128 = 0.9375.
        /// </summary>
        protected static float GetPlaybackRateFromBpm(int bpm)
        {
            if (UseSlowMetronomeFile(bpm))
            {
                return bpm / 64f;
            }

            return bpm / 128f;
        }

        protected static bool UseSlowMetronomeFile(int bpm)
        {
            return bpm <= 96f;
        }

        public abstract double GetDeviceCurrentTime();

        public abstract void Dispose();
    }
}
