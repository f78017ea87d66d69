/*
 * Null-tolerant helpers that cancel and dispose a CancellationTokenSource without rethrowing;
 * failures go to an optional log callback, and if that callback throws, to the console.
 */
using System;
using System.Threading;

namespace Welrito.Common;

public static class CancellationTokenSourceExtensions
{
  public static bool IsCancelable(this CancellationTokenSource? cts)
  {
    CancellationTokenSource? cancellationTokenSource = cts;
    // True only for a non-null source that has not been cancelled yet.
    return cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested;
  }

  public static void QuietCancel(
    this CancellationTokenSource? cts,
    Action<Exception, string>? logHandler = null)
  {
    if (cts == null)
      return;
    try
    {
      // Cancel runs registered callbacks and can throw from them or from an already disposed
      // source; either way the exception is only reported.
      cts.Cancel();
    }
    catch (Exception ex)
    {
      try
      {
        Action<Exception, string>? action = logHandler;
        if (action == null)
          return;
        action(ex, "Failed to cancel CancellationTokenSource quietly");
      }
      catch (Exception ex2)
      {
        Console.WriteLine("failed to log exception: " + ex2.Message + " (" + ex2.StackTrace + ")");
      }
    }
  }

  public static void QuietCancelAndDispose(
    this CancellationTokenSource? cts,
    Action<Exception, string>? logHandler = null)
  {
    if (cts == null)
      return;
    // Cancelling first lets registrations see the cancellation before disposal; QuietCancel does
    // not rethrow, so disposal is still attempted after a failed cancel.
    cts.QuietCancel(logHandler);
    try
    {
      cts.Dispose();
    }
    catch (Exception ex)
    {
      try
      {
        Action<Exception, string>? action = logHandler;
        if (action == null)
          return;
        action(ex, "Failed to dispose CancellationTokenSource quietly");
      }
      catch (Exception ex2)
      {
        Console.WriteLine("failed to log exception: " + ex2.Message + " (" + ex2.StackTrace + ")");
      }
    }
  }
}
