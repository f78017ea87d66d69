/*
 * Caches the signed-in user's premium information in memory, keyed by user id, and answers premium
 * and subscription queries from it. Reads, fetches, preloading and clearing all run through one
 * AsyncMutex, so a fetch and a clear never interleave on the cache. A cached entry is only valid
 * while App.User has the same id. Otherwise it is dropped and fetched again. After a purchase the
 * cache and a persisted Akavache entry are cleared before SubscriptionStateChangedEvent is
 * published.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using NLog;
using Prism.Events;
using Welrito.Common;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher
{
    public class SubscriptionsStateManager : ISubscriptionsStateManager, IClearable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IWebRequestManager _webRequestManager;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly IAkavacheUtil _akavacheUtil;

        /// <summary>
        /// Serializes every access to _subscriptionStateCache, both from query paths and from
        /// ClearAsync and PreloadAsync.
        /// </summary>
        private readonly AsyncMutex _asyncMutex = new AsyncMutex();
        /// <summary>
        /// Null when nothing is cached. The user id records whose info this is, so a user switch
        /// invalidates it.
        /// </summary>
        private (Guid userId, UserPremiumInfo state)? _subscriptionStateCache;

        public SubscriptionsStateManager(IWebRequestManager webRequestManager, IPubSubEventManager pubSubEventManager,
            IAkavacheUtil akavacheUtil)
        {
            _webRequestManager = webRequestManager;
            _pubSubEventManager = pubSubEventManager;
            _akavacheUtil = akavacheUtil;
        }

        /// <summary>
        /// Any failure, cancellation or missing user gives null upstream, which is reported here as
        /// not premium.
        /// </summary>
        public async Task<bool> IsUserPremiumAsync(IHasUiHandlers hasUiHandlers)
        {
            var userPremiumState = await GetUserPremiumInfoFailsafeAsync(hasUiHandlers).ConfigureAwait(false);
            return userPremiumState != null && userPremiumState.IsPremium;
        }

        public async Task<bool> HasActiveSubscriptionAsync(IHasUiHandlers hasUiHandlers)
        {
            var userPremiumState = await GetUserPremiumInfoFailsafeAsync(hasUiHandlers).ConfigureAwait(false);
            return userPremiumState != null && userPremiumState.HasActiveSubscription;
        }

        /// <summary>
        /// Runs the cache-or-fetch step under the mutex with the caller's cancellation token.
        /// Cancellation is swallowed silently, and other exceptions are logged. Both return null,
        /// so callers never see an exception from this path.
        /// </summary>
        private async Task<UserPremiumInfo?> GetUserPremiumInfoFailsafeAsync(IHasUiHandlers hasUiHandlers)
        {
            try
            {
                return await _asyncMutex.LockAsync(async () => { return await GetOrFetchCurrentUserPremiumInfoAsync(hasUiHandlers); }, false,
                    hasUiHandlers.RequestsCancellationToken);
            }
            catch (OperationCanceledException)
            {
                // ignore canceled requests
            }
            catch (Exception e)
            {
                Logger.Error(e, "something went wrong returning IsUserPremium: {0}", e.Message);
            }

            return null;
        }

        /// <summary>
        /// Under the mutex, invalidates the persisted Akavache entry with this key and then drops
        /// the in-memory state, so the next query fetches from the server.
        /// </summary>
        public Task ClearAsync() => _asyncMutex.LockAsync(async () =>
        {
            await _akavacheUtil.ExecuteSynchronizedAsync(cache =>
                cache.Invalidate("PurchaseManagerBase.GetAllEntitlementsWithoutRevenueCatCacheAsync"));
            _subscriptionStateCache = null;
        });

        /// <summary>
        /// The cache is cleared before publishing, so a subscriber that queries premium state on
        /// the event gets freshly fetched data. The event payload is the success flag.
        /// </summary>
        public async Task NotifyPurchaseDoneAsync(bool success = true)
        {
            await ClearAsync().ConfigureAwait(false);

            _pubSubEventManager.PublishEvent<SubscriptionStateChangedEvent, bool>(success);
        }

        /// <summary>
        /// Fetches only when nothing is cached for the current user. Connectivity, outdated-version
        /// and exception callbacks are replaced and busy handling is removed, so the preload runs
        /// without UI feedback. Only a successful result is stored.
        /// </summary>
        public Task PreloadAsync() => _asyncMutex.LockAsync(async () =>
            {
                var current = GetCurrentUserPremiumInfo();
                if (current == null)
                {
                    var result = await CreateRequestHandler()
                        .OnConnectivityErrorSynchronous(_ => false)
                        .OnAppVersionOutdatedSynchronous(_ => false)
                        .OnExceptionSynchronous(_ => false)
                        .RemoveDefaultBusyHandling()
                        .FetchAsync()
                        .ConfigureAwait(false);

                    if (result.IsSuccess())
                    {
                        SetCurrentUserPremiumInfo(result.Value!);
                    }
                }
            }
        );

        /// <summary>
        /// Without a current user id the info is not stored, even after a successful fetch.
        /// </summary>
        private void SetCurrentUserPremiumInfo(UserPremiumInfo userPremiumInfo)
        {
            var currentUserId = GetCurrentUserId();
            if (currentUserId == null)
            {
                return;
            }

            _subscriptionStateCache = (currentUserId.Value, userPremiumInfo);
        }

        /// <summary>
        /// For example, if the cache holds user A's info but App.User is now B, the entry is
        /// cleared and null is returned, which leads GetOrFetchCurrentUserPremiumInfoAsync to fetch
        /// for B.
        /// </summary>
        private UserPremiumInfo? GetCurrentUserPremiumInfo()
        {
            var currentUserId = GetCurrentUserId();
            if (currentUserId == null || _subscriptionStateCache == null)
            {
                return null;
            }

            var currUserId = currentUserId.Value;
            if (_subscriptionStateCache.Value.userId == currUserId)
                return _subscriptionStateCache.Value.state;

            _subscriptionStateCache = null;

            return null;
        }

        /// <summary>
        /// Must run inside the mutex, as GetUserPremiumInfoFailsafeAsync does. A failed response
        /// returns null without caching, so the next call tries the server again.
        /// </summary>
        private async Task<UserPremiumInfo?> GetOrFetchCurrentUserPremiumInfoAsync(IHasUiHandlers hasUiHandlers)
        {
            var userPremiumFromCache = GetCurrentUserPremiumInfo();
            if (userPremiumFromCache != null)
            {
                return userPremiumFromCache;
            }

            var response = await CreateRequestHandler(hasUiHandlers)
                .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage",
                    "Something went wrong fetching user premium info")
                .FetchAsync()
                .ConfigureAwait(false);

            if (!response.IsSuccess())
            {
                return null;
            }

            var premiumInfo = response.Value!;

            SetCurrentUserPremiumInfo(premiumInfo);

            return premiumInfo;
        }

        /// <summary>
        /// Each call without a signed-in user logs an error and returns null. That disables both
        /// caching and cache hits.
        /// </summary>
        private static Guid? GetCurrentUserId()
        {
            var currentUserId = App.User?.Id;
            if (currentUserId != null)
            {
                return currentUserId;
            }

            Logger.Error(new SubscriptionStateFlowException("Current user not set"), "Current user not set");
            return null;
        }

        /// <summary>
        /// Uncached request tied to the caller's cancellation token, used by the query path.
        /// </summary>
        private IWebRequestHandler<UserPremiumInfo> CreateRequestHandler(
            IHasRequestsCancellationToken hasRequestsCancellationToken)
        {
            return _webRequestManager
                .FetchUncached(hasRequestsCancellationToken, (client, cancellationToken) =>
                    client.GetUserPremiumInfoAsync(cancellationToken));
        }

        /// <summary>
        /// Uncached request without cancellation, used only by PreloadAsync.
        /// </summary>
        private IWebRequestHandler<UserPremiumInfo> CreateRequestHandler()
        {
            return _webRequestManager
                .FetchUncachedWithoutCancellation(client => client.GetUserPremiumInfoAsync());
        }
    }

    /// <summary>
    /// Only created as the logged exception when no current user is set.
    /// </summary>
    class SubscriptionStateFlowException : MessageOnlyException
    {
        public SubscriptionStateFlowException(string errorMessage) : base(errorMessage)
        {
        }
    }

    /// <summary>
    /// Published by NotifyPurchaseDoneAsync. The bool carries whether the purchase succeeded.
    /// </summary>
    public class SubscriptionStateChangedEvent : PubSubEvent<bool>
    {
    }
}
