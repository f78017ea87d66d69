/*
 * Android purchase manager built on RevenueCat's shared Purchases instance. It loads the packages
 * of the current offering and wraps each in PurchasableProductDroid. Purchasing runs through the
 * current activity, and a successful purchase is wrapped in PurchaseResultDroid. RevenueCat error
 * codes are translated into PurchaseExceptionType values, each with a retry hint. Entitlements
 * from customer info are converted to RevenueCatEntitlement values, and a restore reports whether
 * any active subscription came back.
 */
using Android.Content;
using Com.Revenuecat.Purchases;
using NLog;
using Plugin.CurrentActivity;
using Welrito.Mobile.Auth;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Purchases.SubscriptionStartedReferrers;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.RevenueCat.Android.Extensions;
using Java.Util;
using Xamarin.RevenueCat.Android.Extensions.Exceptions;

namespace Welrito.Mobile.Droid.Impl
{
    public class PurchaseManagerDroid : PurchaseManagerBase
    {
        /// <summary>
        /// The shared instance is fetched again on every use rather than being kept in a field.
        /// </summary>
        private static Com.Revenuecat.Purchases.Purchases RevenueCatInstance => Com.Revenuecat.Purchases.Purchases.SharedInstance;

        /// <summary>
        /// All nine services are forwarded unchanged to PurchaseManagerBase; this class keeps no
        /// state of its own.
        /// </summary>
        public PurchaseManagerDroid(IAuthManager authManager,
            ISubscriptionsStateManager subscriptionsStateManager,
            IFunnelTracker funnelTracker, IFacebookTracker facebookTracker, IUserProvider userProvider,
            INowProvider nowProvider, IAkavacheUtil akavacheUtil, IBehaviorTracker behaviorTracker,
            ISubscriptionStartedReferrerManager subscriptionStartedReferrerManager)
            : base(authManager, subscriptionsStateManager, funnelTracker, facebookTracker, userProvider,
                nowProvider, akavacheUtil, behaviorTracker, subscriptionStartedReferrerManager)
        {
        }

        /// <summary>
        /// Google Play offers no family sharing for the app's subscriptions.
        /// </summary>
        public override bool AreFamilyPurchasesSupported => false;

        /// <summary>
        /// Every entitlement of the customer, active or not, as RevenueCat reports it now.
        /// </summary>
        protected override async Task<List<RevenueCatEntitlement>> GetAllEntitlementsWithoutRevenueCatCacheAsync(CancellationToken cancellationToken)
        {
            var customerInfo = await RevenueCatInstance.GetCustomerInfoAsync(cancellationToken).ConfigureAwait(false);
            // Trial, Intro and Normal map one-to-one, and any other period type becomes Unknown.
            // UnsubscribeDetectedAt is converted only when present and otherwise stays null.
            return customerInfo.Entitlements.All.Values
                .Select(entitlement => new RevenueCatEntitlement(
                    entitlement.PeriodType == PeriodType.Trial ? RevenueCatPeriodType.Trial
                        : entitlement.PeriodType == PeriodType.Intro ? RevenueCatPeriodType.Intro
                        : entitlement.PeriodType == PeriodType.Normal ? RevenueCatPeriodType.Normal : RevenueCatPeriodType.Unknown,
                    entitlement.IsActive,
                    entitlement.UnsubscribeDetectedAt?.ToDateTime()))
                .ToList();
        }

        /// <summary>
        /// Subscriptions are managed in the Play Store's account page.
        /// </summary>
        public override Task OpenSubscriptionSettingsAsync(CancellationToken cancellationToken)
        {
            // The cancellation token is not passed on; the store page opens through the system
            // launcher.
            return Xamarin.Essentials.Launcher.OpenAsync("https://play.google.com/store/account/subscriptions");
        }

        protected override async Task<IReadOnlyList<IPurchasableProduct>> GetInternalProductsAsync(CancellationToken cancellationToken)
        {
            var offerings = await RevenueCatInstance.GetOfferingsAsync(cancellationToken).ConfigureAwait(false);

            // Current is null when there is no current offering. In that case, or when it has no
            // packages, the method returns an empty list instead of throwing.
            var installedPackages = offerings.Current?.AvailablePackages;

            if (installedPackages is null)
                return new List<IPurchasableProduct>();

            return installedPackages
                .Select(revenueCatPackage =>
                {
                    // The whole package is kept so that PlatformPurchaseAsync can hand it back to
                    // RevenueCat unchanged.
                    return new PurchasableProductDroid(revenueCatPackage);
                })
                .ToList();
        }

        protected override async Task<IPurchaseResult> PlatformPurchaseAsync(IPurchasableProduct product,
            CancellationToken cancellationToken)
        {
            // Only products created by GetInternalProductsAsync are accepted; any other
            // IPurchasableProduct throws ArgumentException before any store call.
            if (!(product is PurchasableProductDroid platformProduct))
                throw new ArgumentException("invalid product");

            try
            {
                // The purchase flow is launched from the activity currently in the foreground, as
                // tracked by CrossCurrentActivity.
                var revenueCatResult = await RevenueCatInstance.PurchasePackageAsync(CrossCurrentActivity.Current.Activity,
                    platformProduct.RevenueCatPackage,
                    cancellationToken
                ).ConfigureAwait(false);

                return new PurchaseResultDroid(revenueCatResult, platformProduct);
            }
            catch (PurchasesErrorException e)
            {
                // A user cancellation becomes UserCancelled with no retry suggested, carrying the
                // error's own message.
                if (e.UserCancelled)
                    throw new PurchaseException(PurchaseExceptionType.UserCancelled, false, e, e.PurchasesError.Message);

                // A missing error or code falls back to UnknownError, which GetExceptionType maps
                // to PurchaseExceptionType.UnknownError.
                var purchasesErrorCode = (e.PurchasesError?.Code) ?? Com.Revenuecat.Purchases.PurchasesErrorCode.UnknownError;

                throw new PurchaseException(GetExceptionType(purchasesErrorCode), GetIfRetrySuggested(purchasesErrorCode), e, e.Message);
            }
        }

        /// <summary>
        /// Only network and store problems suggest a retry. For example, NetworkError yields
        /// NetworkProblems with retry true, while InvalidReceiptError yields InvalidReceipt with
        /// retry false.
        /// </summary>
        private static bool GetIfRetrySuggested(Com.Revenuecat.Purchases.PurchasesErrorCode purchasesErrorCode)
        {
            return purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.NetworkError
                || purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.StoreProblemError;
        }

        protected override async Task<bool> PlatformRestoreSubscriptionsAsync()
        {
            var revenueCat = await RevenueCatInstance.RestorePurchasesAsync().ConfigureAwait(false);

            // Success means at least one active subscription after the restore; a count of zero
            // returns false even if the restore call itself succeeded.
            return revenueCat.ActiveSubscriptions.Count > 0;
        }

        public Task<bool> IsPurchasingSupportedAsync(CancellationToken cancellationToken)
        {
            // The billing check runs against the current activity, and its task is returned as is
            // without awaiting.
            var result = PurchasesUtil.IsBillingSupportedAsync(CrossCurrentActivity.Current.Activity, cancellationToken);
            return result;
        }

        /// <summary>
        /// Each known RevenueCat code is checked in turn and maps to the PurchaseExceptionType of
        /// matching meaning. A code with no matching branch returns UnknownNativeReason.
        /// </summary>
        private static PurchaseExceptionType GetExceptionType(Com.Revenuecat.Purchases.PurchasesErrorCode purchasesErrorCode)
        {
            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.IneligibleError)
                return PurchaseExceptionType.Ineligible;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.InsufficientPermissionsError)
                return PurchaseExceptionType.InsufficientPermissions;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.InvalidAppUserIdError)
                return PurchaseExceptionType.InvalidAppUserId;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.InvalidAppleSubscriptionKeyError)
                return PurchaseExceptionType.InvalidAppleSubscriptionKey;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.InvalidCredentialsError)
                return PurchaseExceptionType.InvalidCredentials;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.InvalidReceiptError)
                return PurchaseExceptionType.InvalidReceipt;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.InvalidSubscriberAttributesError)
                return PurchaseExceptionType.InvalidSubscriberAttributes;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.MissingReceiptFileError)
                return PurchaseExceptionType.MissingReceiptFile;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.NetworkError)
                return PurchaseExceptionType.NetworkProblems;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.OperationAlreadyInProgressError)
                return PurchaseExceptionType.OperationAlreadyInProgress;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.PaymentPendingError)
                return PurchaseExceptionType.PaymentPending;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.ProductAlreadyPurchasedError)
                return PurchaseExceptionType.ProductAlreadyPurchased;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.ProductNotAvailableForPurchaseError)
                return PurchaseExceptionType.ProductNotAvailableForPurchase;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.PurchaseCancelledError)
                return PurchaseExceptionType.PurchaseCancelled;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.PurchaseInvalidError)
                return PurchaseExceptionType.PurchaseInvalid;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.PurchaseNotAllowedError)
                return PurchaseExceptionType.PurchaseNotAllowed;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.ReceiptAlreadyInUseError)
                return PurchaseExceptionType.ReceiptAlreadyInUse;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.ReceiptInUseByOtherSubscriberError)
                return PurchaseExceptionType.ReceiptInUseByOtherSubscriber;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.StoreProblemError)
                return PurchaseExceptionType.StoreProblem;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.UnexpectedBackendResponseError)
                return PurchaseExceptionType.UnexpectedBackendResponse;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.UnknownBackendError)
                return PurchaseExceptionType.UnknownBackendError;

            if (purchasesErrorCode == Com.Revenuecat.Purchases.PurchasesErrorCode.UnknownError)
                return PurchaseExceptionType.UnknownError;

            return PurchaseExceptionType.UnknownNativeReason;
        }

        /// <summary>
        /// Purchase result built from RevenueCat's success info and the product that was bought.
        /// The order id and purchase token fall back to an empty string when absent.
        /// </summary>
        public class PurchaseResultDroid : IPurchaseResult
        {
            public string PurchaseId => (RevenueCatResult?.Purchase?.OrderId) ?? String.Empty;

            public IPurchasableProduct? Product => PlatformProduct;

            public DateTime TransactionDateUtc
            {
                get
                {
                    // PurchaseTime is a count of milliseconds since the Unix epoch, so a value of
                    // 1000 gives one second past the epoch. Taking .DateTime of the zero-offset
                    // value yields UTC clock time with DateTimeKind.Unspecified.
                    if (RevenueCatResult?.Purchase?.PurchaseTime != null)
                        return DateTimeOffset.FromUnixTimeMilliseconds(RevenueCatResult.Purchase.PurchaseTime).DateTime;

                    // With no purchase, the transaction date is DateTime.MinValue.
                    return default;
                }
            }
            public string PurchaseToken => (RevenueCatResult?.Purchase?.PurchaseToken) ?? String.Empty;

            /// <summary>
            /// Computed once in the constructor and fixed for the object's life.
            /// </summary>
            public DateTime ExpirationAt { get; }

            public PurchaseSuccessInfo RevenueCatResult { get; }
            public PurchasableProductDroid PlatformProduct { get; }

            public PurchaseResultDroid(
                PurchaseSuccessInfo revenueCatResult,
                PurchasableProductDroid platformProduct)
            {
                RevenueCatResult = revenueCatResult;
                PlatformProduct = platformProduct;

                // The expiry is looked up by the product's store Sku in the purchaser info. When
                // none is found, an error is logged and DateTime.MaxValue is used, so the result
                // is still built and reads as never expiring.
                var expirationAt = RevenueCatResult.PurchaserInfo.GetExpirationDateForSku(PlatformProduct.PlatformId)?.ToDateTime();
                if (expirationAt is null)
                {
                    Logger.Error(new PurchaseResultExpirationAtNullReferenceException("ExpirationAt is null on droid"), "ExpirationAt is null on droid");
                    expirationAt = DateTime.MaxValue;
                }

                ExpirationAt = expirationAt.Value;
            }
            /// <summary>
            /// Shared by every instance and used only for the missing-expiry error in the
            /// constructor.
            /// </summary>
            private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        }

        public class PurchasableProductDroid : IPurchasableProduct
        {
            /// <summary>
            /// Id is RevenueCat's package identifier, whereas PlatformId is the Play Store Sku;
            /// PurchaseResultDroid relies on the latter to find the expiry.
            /// </summary>
            public string Id => (RevenueCatPackage?.Identifier) ?? String.Empty;
            public string PlatformId => RevenueCatPackage?.Product?.Sku ?? String.Empty;
            /// <summary>
            /// The price is kept in micros, so 4990000 means 4.99 in CurrencyCode. A missing
            /// product yields 0 and an empty currency.
            /// </summary>
            public long MicrosPrice => (RevenueCatPackage?.Product?.PriceAmountMicros) ?? 0;
            public string CurrencyCode => (RevenueCatPackage?.Product?.PriceCurrencyCode) ?? String.Empty;

            public Package RevenueCatPackage { get; }

            public PurchasableProductDroid(Package revenueCatPackage)
            {
                RevenueCatPackage = revenueCatPackage;
            }
        }
    }
}
