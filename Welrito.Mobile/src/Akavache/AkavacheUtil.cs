/*
 * Wraps Akavache's local-machine blob cache so that most cache operations run one at a time on a
 * single background consumer. Initialization, retried up to five times under a lock, registers the
 * JSON settings, starts Akavache and launches a worker task that drains a blocking queue of
 * actions. ExecuteSynchronizedAsync turns a caller's observable into a queued action and hands
 * back a task, and the per-key and async purge methods reuse it. The synchronous PurgeAll and
 * FlushAll bypass the queue, blocking on the cache under the same lock that initialization holds.
 * Until initialization succeeds, queued-style calls run against a throwaway in-memory cache.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Akavache;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NLog;
using Welrito.Common;
using Welrito.Common.GracefulExecution;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.RestClient;
using Splat;

namespace Welrito.Mobile.Akavache
{
    public class AkavacheUtil : InitializeRequiredServices, IAkavacheUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared by initialization, PurgeAll and FlushAll, so a purge or flush cannot overlap a
        /// re-initialization.
        /// </summary>
        private readonly object _akavacheInitializationLock = new object();

        /// <summary>
        /// Queue of pending cache actions. A single consumer task takes them, so they run in the
        /// order they were added and never concurrently.
        /// </summary>
        private readonly BlockingCollection<Action> _akavacheWorkItems = new BlockingCollection<Action>();
        private readonly IGracefulExecutor _gracefulExecutor;
        private readonly IAppSettingsProvider _appSettingsProvider;

        public AkavacheUtil(IGracefulExecutor gracefulExecutor, IAppSettingsProvider appSettingsProvider)
        {
            _gracefulExecutor = gracefulExecutor;
            _appSettingsProvider = appSettingsProvider;
        }

        private CancellationTokenSource _akavacheProcessingCancellationSource;
        /// <summary>
        /// Volatile so that callers on other threads see the flag once the worker is started,
        /// without taking the lock.
        /// </summary>
        private volatile bool _initialized;
        /// <summary>
        /// Passed to Akavache as its application name. The app store instance name is appended, so
        /// each instance gets its own name.
        /// </summary>
        protected virtual string ApplicationName => "at.gardevio.welrito.mobile.1." + _appSettingsProvider.GetAppSettings().AppStoreInstanceAppName;
        /// <summary>
        /// Virtual so a subclass can substitute another cache. All queued actions and purges go
        /// through this property.
        /// </summary>
        protected virtual IBlobCache Cache => BlobCache.LocalMachine;

        /// <summary>
        /// Runs in the base class's initialization step. Each attempt cancels the previous consumer
        /// loop before creating a new token source, so a repeated initialization never leaves two
        /// workers draining the queue.
        /// </summary>
        protected override void InternalInitialize()
        {
            lock (_akavacheInitializationLock)
            {
                int retries = 5;

                // Post-decrement means five attempts. The log after the first failure reports 4
                // remaining and after the last reports 0. If all attempts throw before the flag is
                // set, the cache stays uninitialized.
                while (retries-- > 0)
                {
                    try
                    {
                        _akavacheProcessingCancellationSource.QuietCancelAndDispose();
                        _akavacheProcessingCancellationSource = new CancellationTokenSource();
                        // Akavache resolves JsonSerializerSettings from Splat's locator, so
                        // serialization errors reach SerializationErrorHandler.
                        Locator.CurrentMutable.RegisterLazySingleton(
                            () => new JsonSerializerSettings
                                  {
                                      ContractResolver = new AutoRestNewtonsoftResolver(),
                                      Error = SerializationErrorHandler,
                                  });
                        global::Akavache.Registrations.Start(ApplicationName);
                        // Makes DateTime values read back from the cache come out as UTC.
                        BlobCache.ForcedDateTimeKind = DateTimeKind.Utc;
                        _initialized = true;

                        var cancellationToken = _akavacheProcessingCancellationSource.Token;

                        try
                        {
                            Task.Run(() =>
                                     {
                                         try
                                         {
                                             // Blocks while the queue is empty. When the token is
                                             // cancelled on re-initialization, the enumeration
                                             // throws and the loop ends quietly.
                                             foreach (var workItem in _akavacheWorkItems.GetConsumingEnumerable(cancellationToken))
                                             {
                                                 // Items do not catch their own exceptions here;
                                                 // ExecuteSynchronizedAsync's items route observable
                                                 // errors into their task instead.
                                                 workItem();
                                             }
                                         }
                                         catch (OperationCanceledException)
                                         {
                                         }
                                     }, cancellationToken);
                        }
                        catch (OperationCanceledException)
                        {
                        }

                        return;
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, "Initialization of akavache failed, {0} retries remaining", retries);
                    }
                }
            }
        }

        /// <summary>
        /// Only wraps and logs. Because ErrorContext.Handled is left unset, Newtonsoft still
        /// rethrows the original error to the serializer's caller.
        /// </summary>
        private void SerializationErrorHandler(object sender, ErrorEventArgs e)
        {
            string message = sender.GetType().Name + " reported issue for path " + e.ErrorContext.Path;

            var newException = new AkavacheSerializationException(message, e.ErrorContext.Error);
            Logger.Fatal(newException, message);
        }

        /// <summary>
        /// The producer is not called now. It is called later on the worker thread with the real
        /// cache. The returned task completes from the first value the observable emits.
        /// </summary>
        public Task<TResult> ExecuteSynchronizedAsync<TResult>(Func<IBlobCache, IObservable<TResult>> observableProducer, CancellationToken cancellationToken)
        {
            EnsureInitialized();

            if (!_initialized)
            {
                // Fallback when initialization failed. Each call gets a fresh in-memory cache, so
                // nothing written this way is visible to later calls.
                return observableProducer(new InMemoryBlobCache()).ToTask(cancellationToken);
            }

            var tcs = new TaskCompletionSource<TResult>();

            _akavacheWorkItems.Add(() =>
                                   {
                                       // Catch moves the error into the task and then switches to
                                       // a never-ending sequence, so the subscription itself sees
                                       // no error.
                                       var subscription = observableProducer(Cache)
                                                          .Catch((Exception e) =>
                                                                 {
                                                                     tcs.TrySetException(e);
                                                                     return Observable.Never<TResult>();
                                                                 })
                                                          .Subscribe(result => { tcs.TrySetResult(result); });

                                       // Cancelling disposes the subscription only if the item has
                                       // already run; with the default token neither registration
                                       // has any effect.
                                       cancellationToken.Register(() => { subscription.Dispose(); });
                                   });

            // Cancels the returned task right away, even while the item is still waiting in the
            // queue.
            cancellationToken.Register(() => { tcs.TrySetCanceled(); });
            return tcs.Task;
        }

        public Task ClearCacheByKeyAsync(string key)
        {
            EnsureInitialized();

            // Queued with no cancellation, so the task ends only through the observable's value or
            // error.
            return ExecuteSynchronizedAsync(c => c.Invalidate(key), default);
        }

        public void PurgeAll()
        {
            EnsureInitialized();
            // Unlocked check skips the lock in the common uninitialized case. The check is
            // repeated inside the lock because the flag is read without synchronization here.
            if (!_initialized)
            {
                Logger.Warn("Attempted to purge uninitialized Akavache. Skipping.");
                return;
            }

            lock (_akavacheInitializationLock)
            {
                if (!_initialized)
                {
                    Logger.Warn("Attempted to purge uninitialized Akavache. Skipping.");
                    return;
                }

                // For the SQLite-backed cache, SQLite errors are swallowed and
                // InvalidOperationException is swallowed only with this exact message; any other
                // message is rethrown. Other cache types get no handling.
                if (Cache is global::Akavache.Sqlite3.SqlRawPersistentBlobCache)
                {
                    try
                    {
                        // Blocks the calling thread directly, outside the work queue, so it can
                        // run alongside a queued action.
                        Cache.InvalidateAll().Wait();
                        Cache.Flush().Wait();
                    }
                    catch (global::Akavache.Sqlite3.Internal.SQLiteException)
                    {
                    }
                    catch (InvalidOperationException e)
                    {
                        if (e.Message == "There is not a valid operation queue")
                        {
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
                    Cache.InvalidateAll().Wait();
                    Cache.Flush().Wait();
                }
            }
        }

        public async Task PurgeAllAsync()
        {
            EnsureInitialized();

            // Unlike PurgeAll, there is no initialized check. When uninitialized, both steps run
            // against separate throwaway in-memory caches.
            if (Cache is global::Akavache.Sqlite3.SqlRawPersistentBlobCache)
            {
                try
                {
                    // Invalidate is awaited before Flush is queued, so the flush runs after all
                    // entries are removed.
                    await ExecuteSynchronizedAsync(c => c.InvalidateAll(), default).ConfigureAwait(false);
                    await ExecuteSynchronizedAsync(c => c.Flush(), default).ConfigureAwait(false);
                }
                catch (global::Akavache.Sqlite3.Internal.SQLiteException)
                {
                }
                catch (InvalidOperationException e)
                {
                    if (e.Message == "There is not a valid operation queue")
                    {
                        Logger.Error(e, "_opQueue was null internally, suppressing");
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (NullReferenceException e)
                {
                    Logger.Error(e, "NRE while purging akavache. Suppressing.");
                }
            }
            else
            {
                await ExecuteSynchronizedAsync(c => c.InvalidateAll(), default).ConfigureAwait(false);
                await ExecuteSynchronizedAsync(c => c.Flush(), default).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same locking and error handling as PurgeAll, but writes pending data without
        /// invalidating anything.
        /// </summary>
        public void FlushAll()
        {
            EnsureInitialized();
            if (!_initialized)
            {
                Logger.Warn("Attempted to flush uninitialized Akavache. Skipping.");
                return;
            }

            lock (_akavacheInitializationLock)
            {
                if (!_initialized)
                {
                    Logger.Warn("Attempted to flush uninitialized Akavache. Skipping.");
                    return;
                }

                if (Cache is global::Akavache.Sqlite3.SqlRawPersistentBlobCache)
                {
                    try
                    {
                        Cache.Flush().Wait();
                    }
                    catch (global::Akavache.Sqlite3.Internal.SQLiteException)
                    {
                    }
                    catch (InvalidOperationException e)
                    {
                        if (e.Message == "There is not a valid operation queue")
                        {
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
                    Cache.Flush().Wait();
                }
            }
        }

        /// <summary>
        /// Exists only to carry the serializer's message and inner error into the fatal log entry.
        /// </summary>
        private class AkavacheSerializationException : Exception
        {
            public AkavacheSerializationException(string errorMessage, Exception innerException)
                : base(errorMessage, innerException)
            {
            }
        }
    }
}
