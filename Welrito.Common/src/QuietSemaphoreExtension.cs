/*
 * Releases a SemaphoreSlim without ever throwing, passing any failure to an optional log handler.
 */
using System;
using System.Threading;

namespace Welrito.Common;

public static class QuietSemaphoreExtension
{
    public static void QuietRelease(this SemaphoreSlim semaphoreSlim, Action<Exception, string>? logHandler = null)
    {
        try
        {
            semaphoreSlim.Release();
        }
        catch (Exception exception)
        {
            // With no handler, the exception is silently dropped.
            logHandler?.Invoke(exception, "QuietRelease failed");
        }
    }
}
