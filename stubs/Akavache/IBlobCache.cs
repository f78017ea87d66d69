// Stand-in for Akavache's IBlobCache (not served): a store of byte arrays by key, each with an
// optional expiry. Every operation runs when it is called, in call order, whether or not anyone
// subscribes (callers fire InsertObject without awaiting it); the observable then replays the result.
using System;
using System.Reactive;

namespace Akavache
{
    public interface IBlobCache : IDisposable
    {
        IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);

        /// <summary>Fails with KeyNotFoundException when the key is missing or has expired.</summary>
        IObservable<byte[]> Get(string key);

        IObservable<Unit> Invalidate(string key);

        IObservable<Unit> InvalidateAll();

        /// <summary>Completes once every earlier write is stored.</summary>
        IObservable<Unit> Flush();

        /// <summary>Drops expired entries and compacts the store.</summary>
        IObservable<Unit> Vacuum();
    }

    internal static class Run
    {
        /// <summary>Does the work now; the result or the error is replayed to each subscriber.</summary>
        public static IObservable<T> Now<T>(Func<T> work)
        {
            try
            {
                return System.Reactive.Linq.Observable.Return(work());
            }
            catch (Exception e)
            {
                return System.Reactive.Linq.Observable.Throw<T>(e);
            }
        }

        public static bool IsExpired(DateTimeOffset? expiresAt) => expiresAt.HasValue && expiresAt.Value <= DateTimeOffset.UtcNow;
    }
}
