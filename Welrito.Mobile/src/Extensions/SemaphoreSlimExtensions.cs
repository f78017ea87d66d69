/*
 * Releases a SemaphoreSlim without letting exceptions escape, such as releasing past the maximum
 * count or after disposal. Each failure goes to the optional logger, or is dropped when none is
 * given.
 */
using System;
using System.Threading;

namespace Welrito.Mobile.Extensions
{
    public static class SemaphoreSlimExtensions
    {
        public static void QuietRelease(this SemaphoreSlim semaphoreSlim, Action<Exception, string>? logger = null)
        {
            try
            {
                semaphoreSlim.Release();
            }
            catch (Exception e)
            {
                logger?.Invoke(e, $"failed to release {nameof(SemaphoreSlim)}");
            }
        }
    }
}
