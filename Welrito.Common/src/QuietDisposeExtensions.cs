/*
 * Disposes sync or async disposables without letting an exception escape. A null target is
 * skipped, and a failure is passed with a fixed message to the optional handler, or dropped when
 * there is none.
 */
using System;
using System.Threading.Tasks;

namespace Welrito.Common;

/// <summary>
/// Disposes without throwing; a failure goes to the optional handler, as QuietRelease does.
/// </summary>
public static class QuietDisposeExtensions
{
    public static void QuietDispose(this IDisposable? disposable, Action<Exception, string>? logHandler = null)
    {
        try
        {
            disposable?.Dispose();
        }
        catch (Exception exception)
        {
            logHandler?.Invoke(exception, "QuietDispose failed");
        }
    }

    public static async Task QuietDisposeAsync(this IAsyncDisposable? disposable, Action<Exception, string>? logHandler = null)
    {
        try
        {
            // Awaiting inside the try also catches faults of the returned task, not only
            // synchronous throws.
            if (disposable != null)
                await disposable.DisposeAsync();
        }
        catch (Exception exception)
        {
            logHandler?.Invoke(exception, "QuietDisposeAsync failed");
        }
    }
}
