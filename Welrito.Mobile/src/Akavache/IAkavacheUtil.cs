using Akavache;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Akavache
{
    /// <summary>
    /// Utilities which maintains global atomicity for the application
    /// </summary>
    public interface IAkavacheUtil : IHasInitialize, IEnsureInitialized
    {
        /// <summary>
        /// Executes an action stream in an atomic blocking manner.
        /// 
        /// The parameters are a <see href="https://reactivex.io/">reactive stream</see> as provided by Akavache.
        /// For further information on these streams, see <see href="https://github.com/reactiveui/Akavache/wiki/Basics#using-akavache"/>.
        /// </summary>
        /// <param name="observableProducer">The observable producer as indicated above.</param>
        /// <returns>A task completing when the observable is finished.</returns>
        Task<TResult> ExecuteSynchronizedAsync<TResult>(Func<IBlobCache, IObservable<TResult>> observableProducer, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Warning: Logs user out, deletes all data (usage, favorites etc...)
        /// </summary>
        void PurgeAll();

        /// <summary>
        /// Warning: Logs user out, deletes all data (usage, favorites etc...)
        /// </summary>
        Task PurgeAllAsync();

        /// <summary>
        /// When you call Invalidate or Vacuum, the cache won't actually delete the data;
        /// it will just mark the key as needing to be deleted later when the app is in
        /// the background. Flushing the cache deletes all of those keys immediately.
        /// </summary>
        void FlushAll();

        /// <summary>
        /// Removes a specific cache entry.
        /// </summary>
        Task ClearCacheByKeyAsync(string key);
    }
}
