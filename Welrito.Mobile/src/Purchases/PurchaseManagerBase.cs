/*
 * Handles the platform-independent part of in-app subscription purchases and leaves store calls to
 * subclasses through the abstract platform and product-loading methods. A purchase reads the
 * recorded subscription referrers, calls the platform purchase with retries, registers the result
 * with the server through the auth manager, notifies the subscription state manager and sends
 * funnel and Facebook events. A restore runs the platform restore and then invalidates server-side
 * subscription state. Products are loaded once per instance under a mutex and cached, and
 * free-trial cancellation is judged from entitlements cached for twenty seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Akavache;
using NLog;
using Newtonsoft.Json;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.Auth;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;

namespace Welrito.Mobile.Purchases
{
    public abstract class PurchaseManagerBase : IPurchaseManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Public cache key under which DidCancelFreeTrialAsync stores the entitlement list through
        /// the Akavache helper.
        /// </summary>
        public const string AllEntitlementsCacheKey = "PurchaseManagerBase.GetAllEntitlementsWithoutRevenueCatCacheAsync";
        /// <summary>
        /// Absolute lifetime of that cache entry, counted from the provider's current time, so
        /// entitlement checks made within 20 seconds reuse one fetch.
        /// </summary>
        private static readonly TimeSpan RevenueCatCustomCacheDuration = TimeSpan.FromSeconds(20);

        private readonly IAuthManager _authManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IFunnelTracker _funnelTracker;
        private readonly IFacebookTracker _facebookTracker;
        private readonly IUserProvider _userProvider;
        private readonly INowProvider _nowProvider;
        private readonly IAkavacheUtil _akavacheUtil;
        private readonly IBehaviorTracker _behaviorTracker;
        private readonly ISubscriptionStartedReferrerManager _subscriptionStartedReferrerManager;
        private readonly AsyncMutex _asyncMutex = new AsyncMutex();
        /// <summary>
        /// Null until the first successful product load; after that, GetProductsAsync returns this
        /// same list for the lifetime of the instance.
        /// </summary>
        private IReadOnlyList<IPurchasableProduct>? _products;
        
        public abstract bool AreFamilyPurchasesSupported { get; }
        
        protected PurchaseManagerBase(IAuthManager authManager, ISubscriptionsStateManager subscriptionsStateManager, 
            IFunnelTracker funnelTracker, IFacebookTracker facebookTracker, IUserProvider userProvider, 
            INowProvider nowProvider, IAkavacheUtil akavacheUtil, IBehaviorTracker behaviorTracker, ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager)
        {
            _authManager = authManager;
            _subscriptionsStateManager = subscriptionsStateManager;
            _funnelTracker = funnelTracker;
            _facebookTracker = facebookTracker;
            _userProvider = userProvider;
            _nowProvider = nowProvider;
            _akavacheUtil = akavacheUtil;
            _behaviorTracker = behaviorTracker;
            _subscriptionStartedReferrerManager = subscriptionStartedReferrerManager;
        }

        /// <summary>
        /// Records the purchase attempt with referrer data and retries the platform purchase when
        /// the error suggests it. A non-null result is then registered on the server and tracked.
        /// An already-purchased error becomes a restore and an early return, so this method sends
        /// no server registration or purchase events for it.
        /// </summary>
        public async Task PurchaseAsync(IPurchasableProduct product, bool isFromOnboarding, CancellationToken cancellationToken)
        {
            IPurchaseResult? result;

            var subscriptionStartedReferrers = _subscriptionStartedReferrerManager.GetReferrersList();
            // Example: referrers X, Y, X give SeenList "X,Y,X" in recorded order and SeenSet
            // "X,Y", distinct and sorted. The last recorded referrer, X, becomes the main
            // referrer, or Unknown when nothing was recorded.
            var subscriptionStartedReferrersSeenList = subscriptionStartedReferrers.Select(r => r.ToString()).JoinString(",").GetLast(1024); // we only store 1024 bytes per purchase
            var subscriptionStartedReferrersSeenSet = subscriptionStartedReferrers.ToHashSet().Select(r => r.ToString()).OrderBy(s => s).JoinString(",").GetLast(1024); // all seen referrers until this purchase, never more than 1024 bytes
            var subscriptionStartedReferrer = subscriptionStartedReferrers.Count > 0 ? subscriptionStartedReferrers.Last() : SubscriptionStartedReferrer.Unknown;
            
            // The same property set is reused for the payment_pending event and for both purchased
            // events.
            var eventProperties = new Dictionary<string, object>
            {
                { "isFromOnboarding",  isFromOnboarding},
                { "SubscriptionStartedReferrer",  subscriptionStartedReferrer.ToString()},
                { "SubscriptionStartedReferrersSeenSet",  subscriptionStartedReferrersSeenSet},
                { "SubscriptionStartedReferrersSeenList",  subscriptionStartedReferrersSeenList}
            };
            
            // Counts failed attempts whose error suggested a retry. The counter is incremented
            // before the limit check, so failures 1 to 10 each wait 500 ms and retry, and the
            // eleventh rethrows, which allows at most eleven platform calls.
            var retries = 0;
            while (true)
            {
                try
                {
                    result = await PlatformPurchaseAsync(product, cancellationToken).ConfigureAwait(false);
                    // Referrers are cleared as soon as the platform purchase returns and before
                    // server registration, so a later server failure does not keep them for the
                    // next purchase.
                    _subscriptionStartedReferrerManager.ClearReferrers();
                    break;
                }
                catch (PurchaseException ex)
                {
                    // This is some Google Play specific bullshit result that needs to be covered, docs have no mention of it. Come on Google, you can do better!
                    if (ex.ExceptionType == PurchaseExceptionType.PaymentPendingError)
                    {
                        // A pending payment is logged, clears the referrers and is reported, but
                        // it is not resolved here. The exception still reaches the retry check
                        // below and is retried or rethrown like any other.
                        Logger.Warn(ex, "detected payment pending for product {0} with referrer {1}", product.Id, subscriptionStartedReferrer);
                        _subscriptionStartedReferrerManager.ClearReferrers();

                        _behaviorTracker.LogEvent("payment_pending", eventProperties);
                    }
                    if (ex.ExceptionType == PurchaseExceptionType.ProductAlreadyPurchasedError)
                    {
                        // The store already owns the product, so a restore syncs that state
                        // instead of the error being treated as a failure.
                        await RestoreSubscriptionsAsync();
                        _subscriptionStartedReferrerManager.ClearReferrers();
                        return;
                    }
                    if (ex.RetrySuggested)
                    {
                        if (++retries <= 10)
                        {
                            Logger.Warn(ex, "purchase failed, attempting retry {0} (waiting {1} ms)", retries, 500);
                            // The delay honours the caller's token, so cancelling during a wait
                            // ends the loop with a cancellation exception instead of another
                            // attempt.
                            await Task.Delay(500, cancellationToken).ConfigureAwait(false);
                            continue;
                        }
                    }
                    // Rethrows with the original stack for errors that suggest no retry, and once
                    // the retry limit is used up.
                    throw;
                }
            }

            // A null platform result means there is no purchase to report, so nothing is sent to
            // the server or tracked.
            if (result != null)
            {
                // Registration uses CancellationToken.None, so cancelling the caller's token after
                // the platform purchase succeeded cannot stop the server call.
                await _authManager.ExecuteServiceAsync(client =>
                    client.CreateSubscriptionAsync(new SubscriptionCreationRequest(result.PurchaseId, result.Product.Id, result.TransactionDateUtc,
                        1) // family plan only exists on android
                    {
                        PurchaseToken = result.PurchaseToken,
                        ExpirationAt = result.ExpirationAt
                    }, CancellationToken.None)).ConfigureAwait(false);

                // The state manager is notified only after the server call completes; if that call
                // throws, neither the notification nor the tracking happens.
                await _subscriptionsStateManager.NotifyPurchaseDoneAsync(true).ConfigureAwait(false);

                _funnelTracker.TrackEvent("purchased", eventProperties);
                // Builds a per-product event name: purchased_ followed by the product id.
                _funnelTracker.TrackEvent("purchased_" + result.Product?.Id, eventProperties);
                _facebookTracker.TrackEvent(FacebookAppEvent.InitiatedCheckout, null);
            }
        }

        /// <summary>
        /// Returns the platform's answer on whether an active subscription was restored. Server
        /// subscription state is invalidated whenever the platform call returns, but the
        /// purchase-done notification is sent only when something active came back.
        /// </summary>
        public async Task<bool> RestoreSubscriptionsAsync()
        {
            var activeSubscriptionRestored = await PlatformRestoreSubscriptionsAsync().ConfigureAwait(false);

            await _authManager.ExecuteServiceAsync(client => client.InvalidateSubscriptionStateAsync(CancellationToken.None)).ConfigureAwait(false);
            if (activeSubscriptionRestored)
            {
                await _subscriptionsStateManager.NotifyPurchaseDoneAsync(true).ConfigureAwait(false);
            }
            return activeSubscriptionRestored;
        }

        public Task<IReadOnlyList<IPurchasableProduct>> GetProductsAsync(CancellationToken cancellationToken) =>
            _asyncMutex.LockAsync(async () =>
            {
                // Inside the mutex, concurrent first callers wait for one load instead of each
                // fetching. A failed load leaves the field null, so the next call tries again; the
                // load uses the token of the caller that runs it.
                _products ??= await GetInternalProductsAsync(cancellationToken);
                return _products;
            }, false, cancellationToken);

        public Task PreloadAsync() => GetProductsAsync(CancellationToken.None); // preloads the available products on revenue cat

        protected abstract Task<List<RevenueCatEntitlement>> GetAllEntitlementsWithoutRevenueCatCacheAsync(CancellationToken cancellationToken);
    
        /// <summary>
        /// Returns true when some entitlement is a trial with a detected unsubscribe, no active
        /// entitlement falls outside that case, and the user has no premium override running past
        /// now.
        /// </summary>
        public async Task<bool> DidCancelFreeTrialAsync(CancellationToken cancellationToken)
        {
            // Entitlements come from the Akavache cache under AllEntitlementsCacheKey and are
            // fetched again from the subclass only when missing or past the 20-second expiry. The
            // synchronized wrapper around the cache call is given the caller's token.
            var liveEntitlements = await _akavacheUtil.ExecuteSynchronizedAsync(cache => cache.GetOrFetchObject(AllEntitlementsCacheKey, () =>
                    GetAllEntitlementsWithoutRevenueCatCacheAsync(cancellationToken),
                expirationAt: _nowProvider.NowAsOffset() + RevenueCatCustomCacheDuration),
                cancellationToken).ConfigureAwait(false);
            if (liveEntitlements.Count == 0)
            {
                // may happen if revenue cat info could not be fetched
                return false;
            }
            
            var allEntitlementHadTrialEver = liveEntitlements.Any(IsFreeTrial);
            // True if any active entitlement is not a trial with a detected unsubscribe; an active
            // trial that was unsubscribed does not count here.
            var allUnsubscribedIfPossible = liveEntitlements.Where(e => e.IsActive).Any(entitlement => !IsFreeTrial(entitlement));

            // Example: a single Trial entitlement that is active and has an unsubscribe time makes
            // the first check true and the second false, so the premium override decides the
            // result.
            if (allEntitlementHadTrialEver && !allUnsubscribedIfPossible)
            {
                var premiumOverrideUntil = _userProvider.GetUser()?.PremiumOverrideUntil;
                var now = _nowProvider.Now();
                // A missing user or override makes the lifted comparison false, so the result is
                // true; an override later than now returns false.
                return !(premiumOverrideUntil > now);
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a Trial period with an unsubscribe time set. A trial with no
        /// unsubscribe time, and every non-trial period, return false.
        /// </summary>
        internal static bool IsFreeTrial(RevenueCatEntitlement entitlement)
        {
            if (entitlement.PeriodType == RevenueCatPeriodType.Trial)
            {
                return entitlement.UnsubscribeDetectedAt.HasValue;
            }

            return false;
        }

        /// <summary>
        /// PurchaseAsync inspects only a PurchaseException thrown here; any other exception
        /// propagates with no retry or restore.
        /// </summary>
        protected abstract Task<IPurchaseResult> PlatformPurchaseAsync(IPurchasableProduct product, CancellationToken cancellationToken);
        protected abstract Task<bool> PlatformRestoreSubscriptionsAsync();
        protected abstract Task<IReadOnlyList<IPurchasableProduct>> GetInternalProductsAsync(CancellationToken cancellationToken);
        
        public abstract Task OpenSubscriptionSettingsAsync(CancellationToken cancellationToken);
        
        
    }
}
