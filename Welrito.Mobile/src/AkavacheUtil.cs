/*
 * Wraps the local-machine Akavache blob cache with helpers that purge, flush, read and clear
 * entries. Purge, flush and per-key clear all wait on one static semaphore with a count of one, so
 * only one of them runs at a time across the app, and each releases it in a finally block. A purge
 * invalidates every entry, flushes, then vacuums, and tolerates certain failures from the
 * SQLite-backed cache. Reads skip the semaphore and turn a missing key into the type's default.
 */
namespace Welrito.Mobile
{
    using Akavache;
    using Akavache.Sqlite3;
    using Akavache.Sqlite3.Internal;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Reactive.Threading.Tasks;
    using System.Threading;
    using System.Threading.Tasks;

    public static class AkavacheUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Single-slot semaphore shared by every mutating helper here, so an invalidation, flush or
        /// vacuum cannot overlap another one.
        /// </summary>
        private static readonly SemaphoreSlim AkavacheInvalidationMutex =
            new SemaphoreSlim(1, 1);

        /// <summary>
        /// Every helper without an explicit cache argument works on this shared local-machine
        /// cache.
        /// </summary>
        public static IBlobCache Cache => BlobCache.LocalMachine;

        public static async Task PurgeAllAsync()
        {
            try
            {
                await AkavacheInvalidationMutex.WaitAsync();
                await Cache.InvalidateAll().ToTask();
                await Cache.Flush().ToTask();
                // Only the SQLite-backed cache type gets the guarded vacuum; any other cache type
                // vacuums in the else branch with no exception handling.
                if (Cache is SqlRawPersistentBlobCache)
                {
                    try
                    {
                        await Cache.Vacuum().ToTask();
                    }
                    catch (SQLiteException)
                    {
                        //Suppress
                    }
                    catch (InvalidOperationException e)
                    {
                        // The error is matched by its exact message text, so any other
                        // invalid-operation error is rethrown unchanged.
                        if (e.Message == "There is not a valid operation queue")
                        {
                            // Well this is just great, Akavache has a bug where _opQueue can be null in this case
                            // e.g. -> https://github.com/reactiveui/akavache/blob/b7fbd67c3d915613467a24769a436ec537502933/src/Akavache.Sqlite3/Sqlite3Persistence.cs#L430
                            Logger.Error(e, "_opQueue was null internally, suppressing");
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                else
                {
                    await Cache.Vacuum().ToTask();
                }
            }  
            finally
            {
                AkavacheInvalidationMutex.Release();
            }
        }

        public static async Task FlushAllAsync()
        {
            try
            {
                await AkavacheInvalidationMutex.WaitAsync();
                await Cache.Flush().ToTask();
            }
            finally
            {
                AkavacheInvalidationMutex.Release();
            }
        }

        /// <summary>
        /// Returns the object saved in the cache for the given key or null if not present
        /// </summary>
        public static async Task<T> GetObjectOrDefaultAsync<T>(
            this IBlobCache cache,
            string key,
            CancellationToken cancellationToken)
        {
            try
            {
                // For example, asking for a key never stored makes the cache throw
                // KeyNotFoundException, and the caller gets null for a reference type or 0 for an
                // int; cancellation through the token still surfaces as an exception.
                return await cache.GetObject<T>(key).ToTask(cancellationToken);
            }
            catch (KeyNotFoundException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Removes one key and compacts storage under the shared semaphore; unlike the purge, any
        /// vacuum failure here reaches the caller.
        /// </summary>
        public static async Task ClearCacheByKeyAsync(this IBlobCache cache, string key)
        {
            try
            {
                await AkavacheInvalidationMutex.WaitAsync();
                await cache.Invalidate(key).ToTask();
                await cache.Flush().ToTask();
                await cache.Vacuum().ToTask();
            }
            finally
            {
                AkavacheInvalidationMutex.Release();
            }
        }
    }
}
