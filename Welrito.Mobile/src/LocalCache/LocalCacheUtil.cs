/*
 * Helpers over Akavache's four global caches: purge or flush all of them in turn, and read an
 * object with a default when its key is absent.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;

namespace Welrito.Mobile.LocalCache
{
    public static class LocalCacheUtil
    {
        public static async Task PurgeAllAsync()
        {
            await DoForAllCachesAsync(async c =>
            {
                await c.InvalidateAll();
                await c.Flush();
            });
        }

        public static async Task FlushAllAsync()
        {
            await DoForAllCachesAsync(async c => await c.Flush());
        }

        /// <summary>
        /// Akavache reports a missing key with KeyNotFoundException, which becomes default(T), null
        /// for reference types; any other exception still propagates.
        /// </summary>
        public static async Task<T> GetObjectOrDefaultAsync<T>(this IBlobCache cache, string key)
        {
            try
            {
                return await cache.GetObject<T>(key);
            }
            catch (KeyNotFoundException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// The caches run one after another in this order, and an exception from one stops the
        /// rest.
        /// </summary>
        private static async Task DoForAllCachesAsync(Func<IBlobCache, Task> asyncAction)
        {
            await asyncAction(BlobCache.InMemory);
            await asyncAction(BlobCache.LocalMachine);
            await asyncAction(BlobCache.Secure);
            await asyncAction(BlobCache.UserAccount);
        }
    }
}
