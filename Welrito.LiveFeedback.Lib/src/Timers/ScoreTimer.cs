/*
 * Plays a timed sequence of notes: a background loop fires a callback for each note index, then
 * waits that note's interval, correcting each wait by the drift between the scheduled and measured
 * elapsed time. Stopping cancels the shared token, which ends any pending wait and the loop, and
 * then awaits the loop task.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.AbstractBaseImpls;

namespace Welrito.LiveFeedback.Lib.Timers
{
    public class ScoreTimer : AbstractTimer
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private readonly List<double> noteIntervalsInMillis;
        private readonly NoteCallback noteCallback;
        private Task timerTask;
        private readonly CancellationTokenSource cancellationTokenSource;

        public ScoreTimer(List<double> noteIntervalsInMillis, NoteCallback noteCallback)
        {
            this.noteIntervalsInMillis = noteIntervalsInMillis.CheckNonNull(nameof(noteIntervalsInMillis));
            this.noteCallback = noteCallback.CheckNonNull(nameof(noteCallback));
            this.cancellationTokenSource = new CancellationTokenSource();
        }

        public override Task StartAsync(int notesToSkip)
        {
            if (!cancellationTokenSource.IsCancelable())
            {
                return Task.CompletedTask;
            }

            var wait = new ManualResetEvent(false);

            var skip = notesToSkip;

            async Task StartTimerAsync()
            {
                double elapsedScoreTimeInMillis = 0;
                // Blocks until StartAsync has started the Stopwatch, so drift is measured from the
                // same starting point as the schedule.
                wait.WaitOne();

                for (var i = notesToSkip; i < noteIntervalsInMillis.Count; i++)
                {
                    var noteIndex = skip++;
                    // noteIndex is a fresh copy on each pass, so each callback gets its own index;
                    // the callback is not awaited, so a slow callback does not delay the timing.
                    Task.Run(() => noteCallback(noteIndex));

                    var interval = noteIntervalsInMillis[i];
                    // Positive drift shortens the next wait: with a 500 ms interval, 1000 ms
                    // scheduled and 1020 ms measured, the wait is 480 ms.
                    var drift = GetElapsedTimeWithDelayInMilliseconds() - elapsedScoreTimeInMillis;

                    try
                    {
                        await DelayAsync(interval - drift);
                    }
                    catch (TaskCanceledException)
                    {
                        // Cancellation by StopAsync ends the loop early, but OnFinishedPlaying
                        // below still runs.
                        break;
                    }

                    elapsedScoreTimeInMillis += interval;
                }

                Task.Run(OnFinishedPlaying);
            }

            timerTask = Task.Run(StartTimerAsync);
            Stopwatch.Start();
            wait.Set();
            return timerTask;
        }

        private async Task DelayAsync(double delayInMillis)
        {
            if (delayInMillis > 0)
            {
                // The int cast drops fractional milliseconds, and the next drift measurement
                // absorbs the difference.
                await Task.Delay((int)delayInMillis, cancellationTokenSource.Token);
            }
        }

        public override async Task StopAsync()
        {
            if (!cancellationTokenSource.IsCancelable())
            {
                return;
            }

            cancellationTokenSource.Cancel();
            Stopwatch.Stop();

            if (timerTask != null)
            {
                // Awaiting makes sure the loop has exited before the stop is logged or disposal
                // goes on.
                await timerTask;
            }

            log.Debug("Score Timer stopped.");
        }

        public override async ValueTask DisposeAsync()
        {
            await StopAsync();
            cancellationTokenSource.QuietDispose();
            timerTask.QuietDispose();
            log.Debug("Score Timer disposed.");
        }
    }
}
