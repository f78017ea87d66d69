/*
 * Records each requested delay instead of waiting, so callers finish at once and the requested
 * waits can be checked afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Common.TaskDelayer;

public class CustomTaskDelayer : ITaskDelayer
{
  public readonly IList<int> DelaysWaited = (IList<int>) new List<int>();

  public async Task DelayAsync(int milliseconds, CancellationToken cancellationToken)
  {
    this.DelaysWaited.Add(milliseconds);
  }

  /// <summary>
  /// Sums all recorded delays; for example, delays of 100 and 250 give 350.
  /// </summary>
  public int GetTotalMillisWaited() => this.DelaysWaited.Sum();
}
