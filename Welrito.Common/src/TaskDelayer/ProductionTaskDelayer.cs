/*
 * Waits for real using Task.Delay, which ends with a TaskCanceledException if the token is
 * cancelled first.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Common.TaskDelayer;

public class ProductionTaskDelayer : ITaskDelayer
{
  public async Task DelayAsync(int milliseconds, CancellationToken cancellationToken)
  {
    await Task.Delay(milliseconds, cancellationToken);
  }
}
