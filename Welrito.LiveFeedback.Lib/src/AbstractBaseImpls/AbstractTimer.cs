/*
 * Keeps playback time on a shared stopwatch that timer implementations start and stop through
 * their own async methods. Readings subtract the user delay and add the seek offset, and
 * subclasses raise SongFinished through OnFinishedPlaying.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Welrito.LiveFeedback.Lib.Api;

namespace Welrito.LiveFeedback.Lib.AbstractBaseImpls
{
    public abstract class AbstractTimer : ITimer, IAsyncDisposable
    {
        public event Action SongFinished;

        protected readonly Stopwatch Stopwatch = new Stopwatch();
        private volatile int delayMs;

        /// <summary>
        /// Added to the stopwatch reading; set by SeekTo.
        /// </summary>
        private long seekOffsetMs;


        public abstract Task StartAsync(int prebeatsToSkip);

        public abstract Task StopAsync();

        public abstract ValueTask DisposeAsync();

        public void UpdateDelayValue(int delayInMilliseconds)
            => delayMs = Math.Max(0, delayInMilliseconds);

        /// <summary>
        /// Example: stopwatch 5000, offset 2000 and delay 300 give 6700; early readings below the
        /// delay are clamped to 0 instead of going negative.
        /// </summary>
        public long GetElapsedTimeWithDelayInMilliseconds()
            => Math.Max(0, Stopwatch.ElapsedMilliseconds + Interlocked.Read(ref seekOffsetMs) - delayMs);

        public bool Running => Stopwatch.IsRunning;

        public void Start()
            => Stopwatch.Start();

        /// <summary>
        /// Sets the elapsed time to the position; the note index is not needed for that.
        /// </summary>
        public void SeekTo(int noteIndex, long positionInMilliseconds)
            => Interlocked.Exchange(ref seekOffsetMs, positionInMilliseconds - Stopwatch.ElapsedMilliseconds);

        protected void OnFinishedPlaying()
            => SongFinished?.Invoke();
    }
}
