/*
 * Abstracts waiting a given number of milliseconds, with cancellation, as a Task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Common.TaskDelayer
{
    public interface ITaskDelayer
    {
        Task DelayAsync(int milliseconds, CancellationToken cancellationToken);
    }
}
