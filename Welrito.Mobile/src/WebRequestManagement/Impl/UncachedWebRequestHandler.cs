/*
 * Fetches from the server through the base class's fetch delegate, checks each response and pairs
 * its value with the HTTP status. Preload starts one fetch in the background and keeps its task.
 * The next InternalFetchAsync takes that task instead of fetching, or fetches again if the task
 * failed, and only then notifies listeners.
 */
using Azure;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    /// <summary>
    /// Fetches from the server on every FetchAsync; a preloaded result is handed to the next
    /// FetchAsync instead of fetching again.
    /// </summary>
    public class UncachedWebRequestHandler<TResult> : WebRequestHandlerBase<TResult> where TResult : class
    {
        /// <summary>
        /// Preload sets this and the fetch that consumes it clears it; a second Preload before any
        /// fetch replaces the first.
        /// </summary>
        private Task<ValueAndStatusCode<TResult>> _preloadTask;

        public UncachedWebRequestHandler(Func<CancellationToken, Task<Response<TResult>>> fetchDataAsync, CancellationToken cancellationToken = default)
            : base(fetchDataAsync, cancellationToken)
        {
        }

        /// <summary>
        /// The handler's token reaches this wrapper but is dropped, so the request itself cannot be
        /// cancelled through it.
        /// </summary>
        public UncachedWebRequestHandler(Func<Task<Response<TResult>>> fetchDataAsync)
            : base(_ => fetchDataAsync(), CancellationToken.None)
        {
        }

        public override void Preload(Func<TResult, CancellationToken, Task> asyncPreloadAddition = null)
        {
            var preloadTask = Task.Run(async () =>
            {
                var result = await FetchFromServerAsync().ConfigureAwait(false);
                if (asyncPreloadAddition != null)
                {
                    // A failure in the addition faults the preload task too, so the next fetch
                    // goes to the server again.
                    await asyncPreloadAddition(result.Value, CancellationSource.Token).ConfigureAwait(false);
                }

                return result;
            });
            // A failed preload is observed here; the next FetchAsync fetches again.
            preloadTask.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
            _preloadTask = preloadTask;
        }

        protected override async Task<ValueAndStatusCode<TResult>> InternalFetchAsync()
        {
            // Exchange hands the preload to exactly one fetch; concurrent or later fetches see
            // null and go to the server.
            var preloadTask = Interlocked.Exchange(ref _preloadTask, null);
            ValueAndStatusCode<TResult> result = null;
            if (preloadTask != null)
            {
                try
                {
                    result = await preloadTask.ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // fetched again below
                }
            }

            result ??= await FetchFromServerAsync().ConfigureAwait(false);
            await NotifyNewDataReceivedAsync(result.Value).ConfigureAwait(false);
            return result;
        }

        private async Task<ValueAndStatusCode<TResult>> FetchFromServerAsync()
        {
            var response = await FetchDataAsync(CancellationSource.Token).ConfigureAwait(false);
            CheckHttpResponse(response);
            return new ValueAndStatusCode<TResult>(response.Value, response.GetRawResponse().Status);
        }
    }
}
