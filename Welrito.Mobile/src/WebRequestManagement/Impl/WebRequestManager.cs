/*
 * Builds request handlers that run calls against a TaltatraClient, either straight through or
 * backed by an Akavache cache. Each public method wraps the caller's fetch delegate in an
 * _authManager call: GetFromServiceAsync for the non-Public methods and
 * ExecuteUsingUnauthenticatedHttpClient for the Public ones. The delegate then goes to an
 * UncachedWebRequestHandler or to FetchCachedInternalAsync. That method reads the client
 * configuration on every call and decides whether caching applies. ClearCacheAsync rebuilds the
 * same key through CacheKeyUtil so it hits the entries the cached handlers use.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Akavache;
using Prism.Ioc;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.Auth;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using AkavacheCentral = Akavache.BlobCache;
using Azure;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    public class WebRequestManager : IWebRequestManager
    {
        /// <summary>
        /// Prefix for a second cache entry stored beside each cache key; ClearCacheAsync removes
        /// both.
        /// </summary>
        public const string InnerPrefix = "inner-";

        private readonly IAuthManager _authManager;
        private readonly IConfigurationProvider _configurationManager;

        private readonly INowProvider _nowProvider;

        private readonly IAkavacheUtil _akavacheUtil;

        public WebRequestManager(IAuthManager authManager, IConfigurationProvider configurationManager, INowProvider nowProvider, IAkavacheUtil akavacheUtil)
        {
            _authManager = authManager;
            _configurationManager = configurationManager;
            _nowProvider = nowProvider;
            _akavacheUtil = akavacheUtil;
        }

        /// <summary>
        /// Uncached calls are tied to UncachedRequestsCancellationToken, while the cached methods
        /// use RequestsCancellationToken.
        /// </summary>
        public IWebRequestHandler<TResult> FetchUncached<TResult>(
            IHasRequestsCancellationToken hasRequestsCancellationToken,
            Func<TaltatraClient, CancellationToken, Task<Response<TResult>>> fetchAction)
            where TResult : class
        {
            return new UncachedWebRequestHandler<TResult>(
                cancellationToken => _authManager.GetFromServiceAsync(client => fetchAction(client, cancellationToken)),
                hasRequestsCancellationToken.UncachedRequestsCancellationToken);
        }

        /// <summary>
        /// Uses the handler overload with no token, so the request cannot be cancelled through an
        /// IHasRequestsCancellationToken.
        /// </summary>
        public IWebRequestHandler<TResult> FetchUncachedWithoutCancellation<TResult>(Func<TaltatraClient, Task<Response<TResult>>> fetchAction)
            where TResult : class
        {
            return new UncachedWebRequestHandler<TResult>(() => _authManager.GetFromServiceAsync(fetchAction));
        }

        /// <summary>
        /// Same as FetchUncached, but the delegate runs through
        /// ExecuteUsingUnauthenticatedHttpClient.
        /// </summary>
        public IWebRequestHandler<TResult> PublicFetchUncached<TResult>(
            IHasRequestsCancellationToken hasRequestsCancellationToken,
            Func<TaltatraClient, CancellationToken, Task<Response<TResult>>> fetchAction)
            where TResult : class
        {
            return new UncachedWebRequestHandler<TResult>(
                cancellationToken => _authManager.ExecuteUsingUnauthenticatedHttpClient(client => fetchAction(client, cancellationToken)),
                hasRequestsCancellationToken.UncachedRequestsCancellationToken);
        }

        public IWebRequestHandler<TResult> PublicFetchUncachedWithoutCancellation<TResult>(Func<TaltatraClient, Task<Response<TResult>>> fetchAction)
            where TResult : class
        {
            return new UncachedWebRequestHandler<TResult>(() => _authManager.ExecuteUsingUnauthenticatedHttpClient(fetchAction));
        }

        /// <summary>
        /// baseKey, specificKey and parameters are combined by CacheKeyUtil.GetKey into the cache
        /// key; pass the same values to ClearCacheAsync to invalidate it.
        /// </summary>
        public IWebRequestHandler<TResult> FetchCached<TResult>(
            IHasRequestsCancellationToken hasRequestsCancellationToken,
            Func<TaltatraClient, CancellationToken, Task<Response<TResult>>> fetchAction,
            string baseKey, string specificKey, params object[] parameters)
            where TResult : class
        {
            return FetchCachedInternalAsync(baseKey, specificKey, parameters, 
                cancellationToken => _authManager.GetFromServiceAsync(client => fetchAction(client, cancellationToken)),
                hasRequestsCancellationToken.RequestsCancellationToken);
        }

        public IWebRequestHandler<TResult> PublicFetchCached<TResult>(
            IHasRequestsCancellationToken hasRequestsCancellationToken,
            Func<TaltatraClient, CancellationToken, Task<Response<TResult>>> fetchAction,
            string baseKey, string specificKey, params object[] parameters)
            where TResult : class
        {
            return FetchCachedInternalAsync(baseKey, specificKey, parameters,
                cancellationToken => _authManager.ExecuteUsingUnauthenticatedHttpClient(client => fetchAction(client, cancellationToken)), 
                hasRequestsCancellationToken.RequestsCancellationToken);
        }

        /// <summary>
        /// The wrapper discards the token it receives, and FetchCachedInternalAsync gets the
        /// default token, so this request is never cancelled.
        /// </summary>
        public IWebRequestHandler<TResult> PublicFetchCachedWithoutCancellation<TResult>(
            Func<TaltatraClient, Task<Response<TResult>>> fetchAction,
            string baseKey, string specificKey, params object[] parameters)
            where TResult : class
        {
            return FetchCachedInternalAsync(baseKey, specificKey, parameters,
                _ => _authManager.ExecuteUsingUnauthenticatedHttpClient(fetchAction));
        }

        /// <summary>
        /// Clearing needs the same baseKey, specificKey and parameters used when fetching, or the
        /// built key will not match.
        /// </summary>
        public async Task ClearCacheAsync(string baseKey, string specificKey, params object[] parameters)
        {
            var cacheKey = CacheKeyUtil.GetKey(baseKey, specificKey, parameters);
            await _akavacheUtil.ClearCacheByKeyAsync(cacheKey).ConfigureAwait(false);
            // The prefixed entry is removed after the plain one, so a later fetch finds neither.
            await _akavacheUtil.ClearCacheByKeyAsync(InnerPrefix + cacheKey).ConfigureAwait(false);
        }

        /// <summary>
        /// Called by every cached fetch method; asyncAction already carries the chosen _authManager
        /// path.
        /// </summary>
        private IWebRequestHandler<TResult> FetchCachedInternalAsync<TResult>(string baseKey, string specificKey, object[] parameters,
            Func<CancellationToken, Task<Response<TResult>>> asyncAction, CancellationToken cancellationToken = default)
            where TResult : class
        {
            var clientConfiguration = _configurationManager.GetConfiguration();
            // A missing configuration counts as caching off, so the request falls back to an
            // uncached handler with the same action and token.
            if (!(clientConfiguration?.ClientCacheActive ?? false))
            {
                return new UncachedWebRequestHandler<TResult>(asyncAction, cancellationToken);
            }

            // Expirations come from configuration in seconds; for example
            // AbsoluteClientCacheExpirationInSeconds of 3600 gives a one-hour TimeSpan. The
            // async-reload value is converted the same way and passed separately.
            return new CachedWebRequestHandler<TResult>(
                _nowProvider,
                _akavacheUtil,
                CacheKeyUtil.GetKey(baseKey, specificKey, parameters),
                TimeSpan.FromSeconds(clientConfiguration.AbsoluteClientCacheExpirationInSeconds),
                TimeSpan.FromSeconds(clientConfiguration.AsyncReloadClientCacheExpirationInSeconds),
                asyncAction, cancellationToken);
        }
    }
}
