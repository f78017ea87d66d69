/*
 * Caches the full list of accomplishments in a static field, which every instance shares. The list
 * is filled by the first GetAllCachedAsync call through a cached web request. _asyncMutex
 * serializes reads, fills and ClearAsync on one instance. A null fetch result becomes an empty
 * list. Because an empty cached list counts as missing, the next call fetches again.
 */
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Impl;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Common;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.AccomplishmentFetcher
{
    public class AccomplishmentFetcher : IAccomplishmentFetcher
    {
        /// <summary>
        /// Static, so it outlives any single fetcher instance.
        /// </summary>
        private static IReadOnlyList<ClientAccomplishment> _accomplishments;
        private readonly WebRequestManager _webRequestManager;
        private readonly AsyncMutex _asyncMutex = new AsyncMutex();

        public AccomplishmentFetcher(WebRequestManager webRequestManager)
        {
            _webRequestManager = webRequestManager;
        }

        public Task<IReadOnlyList<ClientAccomplishment>> GetAllCachedAsync(IHasUiHandlers hasUiHandlers)
        {
            // The lock wait uses the caller's request cancellation token.
            return _asyncMutex.LockAsync(async () =>
            {
                if (_accomplishments == null || _accomplishments.Count == 0)
                {
                    _accomplishments = await InternalGetAllAsync(hasUiHandlers).ConfigureAwait(false);
                }

                return _accomplishments;
            }, false, hasUiHandlers.RequestsCancellationToken);
        }
        
        /// <summary>
        /// Builds the same cached handler as the fetch path, so preloading warms the cache entry
        /// that GetAllCachedAsync later reads.
        /// </summary>
        public void Preload(IHasRequestsCancellationToken hasRequestsCancellationToken)
        {
            GetWebRequestHandler(hasRequestsCancellationToken).Preload();
        }

        public void Dispose()
        {
            _asyncMutex?.Dispose();
        }

        /// <summary>
        /// Clears both the in-memory list and the web request cache, so the next read goes to the
        /// server.
        /// </summary>
        public Task ClearAsync()
        {
            return _asyncMutex.LockAsync(async () =>
            {
                _accomplishments = null;

                // The cache keys here are the class name and GetWebRequestHandler, the same
                // pair the handler registers under.
                await _webRequestManager.ClearCacheAsync(nameof(AccomplishmentFetcher), nameof(GetWebRequestHandler)).ConfigureAwait(false);
            });
        }

        private async Task<IReadOnlyList<ClientAccomplishment>> InternalGetAllAsync(IHasUiHandlers hasUiHandlers)
        {
            var fetchResult = await GetWebRequestHandler(hasUiHandlers)
                .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage",
                    "Something went wrong getting accomplishments")
                .FetchAsync().ConfigureAwait(false);

            // Callers never receive null here.
            return fetchResult.Value ?? new List<ClientAccomplishment>();
        }

        /// <summary>
        /// The class name and method name together form the cache key that ClearAsync uses.
        /// </summary>
        private IWebRequestHandler<IReadOnlyList<ClientAccomplishment>> GetWebRequestHandler(IHasRequestsCancellationToken hasRequestsCancellationToken)
        {
            return _webRequestManager.FetchCached(hasRequestsCancellationToken,
                (client, cancellationToken) => client.FindAllAccomplishmentsAsync(cancellationToken),
                nameof(AccomplishmentFetcher), nameof(GetWebRequestHandler));
        }
    }
}
