/*
 * Adds a TimeSpan overload to ITaskDelayer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
namespace Welrito.Common.TaskDelayer
{
    public static class TaskDelayerExtensions
    {
        public static Task DelayAsync(this ITaskDelayer taskDelayer, TimeSpan delay, CancellationToken cancellationToken)
        {
            // The cast truncates: 2.7 ms is passed as 2, and 0.5 ms as 0.
            return taskDelayer.DelayAsync((int)delay.TotalMilliseconds, cancellationToken);
        }
    }
}
