/*
 * Drives the inherited stopwatch directly, so starting and stopping finish synchronously and hand
 * back completed tasks; disposal has nothing to release.
 */
using System.Threading.Tasks;

using Welrito.LiveFeedback.Lib.AbstractBaseImpls;

namespace Welrito.LiveFeedback.Lib.Timers
{
    public class DefaultTimer : AbstractTimer
    {
        public override Task StartAsync(int notesToSkip)
        {
            Stopwatch.Start();

            return Task.CompletedTask;
        }

        public override Task StopAsync()
        {
            Stopwatch.Stop();

            return Task.CompletedTask;
        }

        public override ValueTask DisposeAsync()
            => default;
    }
}
