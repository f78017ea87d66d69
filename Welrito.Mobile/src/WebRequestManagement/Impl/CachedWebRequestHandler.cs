/*
 * Answers a request from the Akavache cache or from the server, depending on the age of the stored
 * fetch time. Both FetchAsync (through InternalFetchAsync) and Preload go through
 * GetCachedOrFetchAsync, which either returns the cached value or calls FetchAndStoreAsync. Only
 * the FetchAsync path notifies listeners. A cached value that is old enough for a reload is
 * returned at once, while ReloadInBackgroundAsync stores the fresh value and, on that path,
 * notifies it.
 */
using Akavache;
using Azure;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Akavache;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    /// <summary>
    /// Serves a value from the Akavache cache while it is younger than the absolute expiration;
    /// once it is older than the reload expiration it is fetched again in the background and the
    /// new value handed on as new data. The fetch time is kept under the inner-prefixed key.
    /// </summary>
    public class CachedWebRequestHandler<TResult> : WebRequestHandlerBase<TResult> where TResult : class
    {
        private readonly INowProvider _nowProvider;
        private readonly IAkavacheUtil _akavacheUtil;
        /// <summary>
        /// The value is stored under this key, and its fetch time under
        /// WebRequestManager.InnerPrefix followed by this key.
        /// </summary>
        private readonly string _cacheKey;
        private readonly TimeSpan _absoluteExpiration;
        /// <summary>
        /// This only matters when it is below _absoluteExpiration. With an absolute expiration of 1
        /// day and a reload expiration of 1 hour, an age of 2 hours serves the cached data and
        /// reloads in the background, while an age of 25 hours fetches before returning.
        /// </summary>
        private readonly TimeSpan _asyncReloadExpiration;

        public CachedWebRequestHandler(INowProvider nowProvider, IAkavacheUtil akavacheUtil, string cacheKey,
                                       TimeSpan absoluteExpiration, TimeSpan asyncReloadExpiration,
                                       Func<CancellationToken, Task<Response<TResult>>> fetchDataAsync, CancellationToken cancellationToken = default)
            : base(fetchDataAsync, cancellationToken)
        {
            _nowProvider = nowProvider;
            _akavacheUtil = akavacheUtil;
            _cacheKey = cacheKey;
            _absoluteExpiration = absoluteExpiration;
            _asyncReloadExpiration = asyncReloadExpiration;
        }

        public override void Preload(Func<TResult, CancellationToken, Task> asyncPreloadAddition = null)
        {
            Task.Run(async () =>
            {
                // Because notify is false, preloading fills the cache without raising new-data
                // notifications; the addition receives whichever value was cached or fetched.
                var result = await GetCachedOrFetchAsync(false).ConfigureAwait(false);
                if (asyncPreloadAddition != null)
                {
                    await asyncPreloadAddition(result.Value, CancellationSource.Token).ConfigureAwait(false);
                }
            }).ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        protected override Task<ValueAndStatusCode<TResult>> InternalFetchAsync()
        {
            return GetCachedOrFetchAsync(true);
        }

        private async Task<ValueAndStatusCode<TResult>> GetCachedOrFetchAsync(bool notify)
        {
            // TryGetAsync returns null for a missing timestamp, which makes age null and forces a
            // fetch.
            var fetchedAt = await TryGetAsync<DateTime?>(WebRequestManager.InnerPrefix + _cacheKey).ConfigureAwait(false);
            var age = fetchedAt.HasValue ? _nowProvider.Now() - fetchedAt.Value : (TimeSpan?)null;
            if (age.HasValue && age.Value < _absoluteExpiration)
            {
                var cached = await TryGetAsync<TResult>(_cacheKey).ConfigureAwait(false);
                // A timestamp without a readable value also falls through to a fetch, because a
                // KeyNotFoundException gives null.
                if (cached != null)
                {
                    if (notify)
                    {
                        await NotifyNewDataReceivedAsync(cached).ConfigureAwait(false);
                    }

                    // The reload is not awaited, and the cached value is returned with status 200
                    // whatever status it was first fetched with.
                    if (age.Value >= _asyncReloadExpiration)
                    {
                        _ = ReloadInBackgroundAsync(notify);
                    }

                    return new ValueAndStatusCode<TResult>(cached, 200);
                }
            }

            // Server errors here propagate to the caller, whereas a background reload swallows
            // them.
            var result = await FetchAndStoreAsync().ConfigureAwait(false);
            if (notify)
            {
                await NotifyNewDataReceivedAsync(result.Value).ConfigureAwait(false);
            }

            return result;
        }

        private async Task ReloadInBackgroundAsync(bool notify)
        {
            try
            {
                var result = await FetchAndStoreAsync().ConfigureAwait(false);
                if (notify)
                {
                    await NotifyNewDataReceivedAsync(result.Value).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                // the cached value stays in use
            }
        }

        private async Task<ValueAndStatusCode<TResult>> FetchAndStoreAsync()
        {
            var response = await FetchDataAsync(CancellationSource.Token).ConfigureAwait(false);
            CheckHttpResponse(response);
            var result = new ValueAndStatusCode<TResult>(response.Value, response.GetRawResponse().Status);
            // The value is written before its timestamp, so if the first insert throws, the second
            // never runs and the old timestamp stays.
            await _akavacheUtil.ExecuteSynchronizedAsync(cache => cache.InsertObject(_cacheKey, result.Value)).ConfigureAwait(false);
            await _akavacheUtil.ExecuteSynchronizedAsync(cache => cache.InsertObject<DateTime?>(WebRequestManager.InnerPrefix + _cacheKey, _nowProvider.Now())).ConfigureAwait(false);
            return result;
        }

        private async Task<T> TryGetAsync<T>(string key)
        {
            try
            {
                // Only KeyNotFoundException becomes default, which is null for both DateTime? and
                // the class TResult; other cache errors reach the caller.
                return await _akavacheUtil.ExecuteSynchronizedAsync(cache => cache.GetObject<T>(key), CancellationSource.Token).ConfigureAwait(false);
            }
            catch (KeyNotFoundException)
            {
                return default;
            }
        }
    }
}
