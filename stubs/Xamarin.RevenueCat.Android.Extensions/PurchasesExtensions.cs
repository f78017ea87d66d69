// Stand-in for Xamarin.RevenueCat.Android.Extensions and for the RevenueCat store behind it (the
// Java library and Google Play are not here). Offerings list RevenueCatTestStore.Catalog; a
// purchase is cancelled by the user (nothing is bought) unless a test's own call to
// RevenueCatTestStore.CompleteNextPurchase or Grant says otherwise; restoring finds only what
// such calls bought or granted; the customer's entitlements are what they bought or granted, and a
// free trial cancelled by a test's own call (CancelFreeTrial).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Com.Revenuecat.Purchases;
using Com.Revenuecat.Purchases.Models;
using Xamarin.RevenueCat.Android.Extensions.Exceptions;

namespace Xamarin.RevenueCat.Android.Extensions
{
    /// <summary>One product of the stand-in store, offered under a package identifier.</summary>
    public sealed class TestStoreProduct
    {
        public TestStoreProduct(string packageIdentifier, string sku, long priceAmountMicros, string currencyCode, TimeSpan period)
        {
            PackageIdentifier = packageIdentifier;
            Sku = sku;
            PriceAmountMicros = priceAmountMicros;
            CurrencyCode = currencyCode;
            Period = period;
        }

        public string PackageIdentifier { get; }
        public string Sku { get; }
        public long PriceAmountMicros { get; }
        public string CurrencyCode { get; }
        public TimeSpan Period { get; }
    }

    /// <summary>The stand-in store: its catalog, and the test hooks that buy or grant.</summary>
    public static class RevenueCatTestStore
    {
        private static readonly object Gate = new object();
        private static readonly Dictionary<string, DateTime> Expirations = new Dictionary<string, DateTime>();
        private static readonly Dictionary<string, DateTime> PurchaseDates = new Dictionary<string, DateTime>();
        private static readonly Dictionary<string, DateTime> CancelledTrials = new Dictionary<string, DateTime>();
        private static bool _completeNextPurchase;
        private static int _orders;

        static RevenueCatTestStore()
        {
            JavaSide.RegisterHandler("com/revenuecat/purchases/CustomerInfo", CustomerInfoJavaSide);
        }

        /// <summary>The current offering's products (the package identifiers the app asks for).</summary>
        public static IList<TestStoreProduct> Catalog { get; } = new List<TestStoreProduct>
        {
            new TestStoreProduct("welcomeofferpremium", "welcomeofferpremium", 35_990_000, "EUR", TimeSpan.FromDays(365)),
            new TestStoreProduct("1mpremium", "1mpremium", 9_990_000, "EUR", TimeSpan.FromDays(30)),
            new TestStoreProduct("1ypremium", "1ypremium", 59_990_000, "EUR", TimeSpan.FromDays(365)),
            // the identifiers of the pricing manager (yearly with free trial, monthly, yearly
            // without trial, quarterly, special offer, discounted yearly)
            new TestStoreProduct("ft7_p8_1ypremium", "ft7_p8_1ypremium", 59_990_000, "EUR", TimeSpan.FromDays(365)),
            new TestStoreProduct("ft0_p8_1mpremium", "ft0_p8_1mpremium", 9_990_000, "EUR", TimeSpan.FromDays(30)),
            new TestStoreProduct("ft0_p8_1ypremium", "ft0_p8_1ypremium", 59_990_000, "EUR", TimeSpan.FromDays(365)),
            new TestStoreProduct("ft0_p8_3mpremium", "ft0_p8_3mpremium", 24_990_000, "EUR", TimeSpan.FromDays(90)),
            new TestStoreProduct("ft0_p8_specialoffer", "ft0_p8_specialoffer", 35_990_000, "EUR", TimeSpan.FromDays(365)),
            new TestStoreProduct("ft0_p9_1yoffer", "ft0_p9_1yoffer", 39_990_000, "EUR", TimeSpan.FromDays(365)),
        };

        /// <summary>Test hook: the next purchase goes through (once).</summary>
        public static void CompleteNextPurchase()
        {
            lock (Gate)
            {
                _completeNextPurchase = true;
            }
        }

        /// <summary>Test hook: the user owns a subscription to sku until the given time.</summary>
        public static void Grant(string sku, DateTime expiresUtc)
        {
            lock (Gate)
            {
                Expirations[sku] = expiresUtc;
                PurchaseDates[sku] = DateTime.UtcNow;
            }
        }

        /// <summary>Test hook: the user's free trial of sku runs until the given time, and was cancelled now.</summary>
        public static void CancelFreeTrial(string sku, DateTime expiresUtc)
        {
            lock (Gate)
            {
                Grant(sku, expiresUtc);
                CancelledTrials[sku] = DateTime.UtcNow;
            }
        }

        /// <summary>Test hook: forgets every purchase and grant.</summary>
        public static void Reset()
        {
            lock (Gate)
            {
                Expirations.Clear();
                PurchaseDates.Clear();
                CancelledTrials.Clear();
                _completeNextPurchase = false;
            }
        }

        internal static bool TakeCompleteNextPurchase()
        {
            lock (Gate)
            {
                var complete = _completeNextPurchase;
                _completeNextPurchase = false;
                return complete;
            }
        }

        /// <summary>
        /// Order ids here count up from 1 for each process, e.g. GPA.0000-0001 and then
        /// GPA.0000-0002. Reset does not restart the count. Google Play order ids are not
        /// sequential like this.
        /// </summary>
        internal static string NextOrderId() => "GPA.0000-" + Interlocked.Increment(ref _orders).ToString("0000");

        internal static CustomerInfo CustomerInfo()
        {
            Dictionary<string, Java.Util.Date> expirations, purchases;
            var entitlements = new Dictionary<string, EntitlementInfo>();
            lock (Gate)
            {
                expirations = Expirations.ToDictionary(p => p.Key, p => ToDate(p.Value));
                purchases = PurchaseDates.ToDictionary(p => p.Key, p => ToDate(p.Value));
                foreach (var owned in Expirations)
                {
                    var entitlement = JniHandleTable.NewObject("com/revenuecat/purchases/EntitlementInfo");
                    // Each granted sku becomes an entitlement with the same identifier. In
                    // RevenueCat, entitlement identifiers are set up on its side, and a single
                    // entitlement can cover several products.
                    JniHandleTable.SetField(entitlement, "identifier", owned.Key);
                    JniHandleTable.SetField(entitlement, "active", owned.Value > DateTime.UtcNow);
                    // Only CancelFreeTrial marks a period as Trial, so a trial set up with plain
                    // Grant reads Normal here. RevenueCat reports Trial for any running trial
                    // period.
                    JniHandleTable.SetField(entitlement, "periodType", CancelledTrials.ContainsKey(owned.Key) ? PeriodType.Trial : PeriodType.Normal);
                    JniHandleTable.SetField(entitlement, "unsubscribeDetectedAt", CancelledTrials.TryGetValue(owned.Key, out var at) ? ToDate(at) : null);
                    entitlements[owned.Key] = Java.Lang.Object.GetObject<EntitlementInfo>(entitlement, JniHandleOwnership.DoNotTransfer);
                }
            }

            var infos = JniHandleTable.NewObject("com/revenuecat/purchases/EntitlementInfos");
            JniHandleTable.SetField(infos, "all", JniHandleTable.NewObject("java/util/HashMap", entitlements));
            var now = ToDate(DateTime.UtcNow);
            // The app user id is fixed, and both the request date and the first-seen date are the
            // moment of this call. RevenueCat gives each install its own anonymous id and keeps
            // the real first-seen date.
            return new CustomerInfo(Java.Lang.Object.GetObject<EntitlementInfos>(infos, JniHandleOwnership.DoNotTransfer), expirations, purchases, now, 3, now, "$RCAnonymousID:standin", null, null, null);
        }

        internal static Java.Util.Date ToDate(DateTime utc) => new Java.Util.Date((long)(utc - DateTime.UnixEpoch).TotalMilliseconds);

        /// <summary>The Java side of CustomerInfo: active subscriptions and expirations come from
        /// the expiration dates it was made with.</summary>
        private static bool CustomerInfoJavaSide(JavaCall call, out object result)
        {
            result = null;
            if (!JniHandleTable.TryGetField(call.Self, "allExpirationDatesByProduct", out var value) || !(value is IDictionary<string, Java.Util.Date> expirations))
            {
                return false;
            }

            var nowMs = (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds;
            switch (call.Name)
            {
                case "getActiveSubscriptions":
                    result = JniHandleTable.NewObject("java/util/Set", expirations.Where(p => p.Value != null && p.Value.Time > nowMs).Select(p => p.Key).ToList());
                    return true;
                case "getExpirationDateForSku":
                case "getExpirationDateForProductId":
                    result = call.Args.Length == 1 && call.Args[0] is string sku && expirations.TryGetValue(sku, out var date) ? date : null;
                    return true;
                default:
                    return false;
            }
        }
    }

    public sealed class PurchaseSuccessInfo
    {
        public PurchaseSuccessInfo(StoreTransaction purchase, CustomerInfo purchaserInfo)
        {
            Purchase = purchase;
            PurchaserInfo = purchaserInfo;
        }

        public StoreTransaction Purchase { get; }

        public CustomerInfo PurchaserInfo { get; }
    }

    public static class PurchasesExtensions
    {
        public static Task<Offerings> GetOfferingsAsync(this Purchases purchases, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var packages = RevenueCatTestStore.Catalog.Select(p => new Package(p.PackageIdentifier, PackageType.Custom, StoreProduct(p), "default")).ToList();
            var current = new Offering("default", "Welrito premium", packages);
            return Task.FromResult(new Offerings(current, new Dictionary<string, Offering> { ["default"] = current }));
        }

        public static async Task<PurchaseSuccessInfo> PurchasePackageAsync(this Purchases purchases, Activity activity, Package packageToPurchase, CancellationToken cancellationToken = default)
        {
            await Task.Yield();
            cancellationToken.ThrowIfCancellationRequested();
            var sku = packageToPurchase?.Product?.Sku;
            var product = RevenueCatTestStore.Catalog.FirstOrDefault(p => p.Sku == sku);
            if (product == null)
            {
                throw new PurchasesErrorException(Error(PurchasesErrorCode.ProductNotAvailableForPurchaseError, "product not in store: " + sku), false);
            }

            if (!RevenueCatTestStore.TakeCompleteNextPurchase())
            {
                throw new PurchasesErrorException(Error(PurchasesErrorCode.PurchaseCancelledError, "the user cancelled the purchase"), true);
            }

            var now = DateTime.UtcNow;
            RevenueCatTestStore.Grant(product.Sku, now + product.Period);
            var transaction = JniHandleTable.NewObject("com/revenuecat/purchases/models/StoreTransaction");
            JniHandleTable.SetField(transaction, "orderId", RevenueCatTestStore.NextOrderId());
            JniHandleTable.SetField(transaction, "purchaseTime", (long)(now - DateTime.UnixEpoch).TotalMilliseconds);
            JniHandleTable.SetField(transaction, "purchaseToken", Guid.NewGuid().ToString("N"));
            JniHandleTable.SetField(transaction, "productIds", new List<string> { product.Sku });
            return new PurchaseSuccessInfo(
                Java.Lang.Object.GetObject<StoreTransaction>(transaction, JniHandleOwnership.DoNotTransfer),
                RevenueCatTestStore.CustomerInfo());
        }

        public static Task<CustomerInfo> GetCustomerInfoAsync(this Purchases purchases, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(RevenueCatTestStore.CustomerInfo());
        }

        public static Task<CustomerInfo> RestorePurchasesAsync(this Purchases purchases, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(RevenueCatTestStore.CustomerInfo());
        }

        private static PurchasesError Error(PurchasesErrorCode code, string message)
        {
            var error = new PurchasesError(code, message);
            JniHandleTable.SetField(error.Handle, "message", message);
            return error;
        }

        private static IStoreProduct StoreProduct(TestStoreProduct product)
        {
            var handle = JniHandleTable.NewObject("com/revenuecat/purchases/models/StoreProduct");
            JniHandleTable.SetField(handle, "id", product.Sku);
            JniHandleTable.SetField(handle, "sku", product.Sku);
            JniHandleTable.SetField(handle, "title", product.PackageIdentifier);
            JniHandleTable.SetField(handle, "description", product.PackageIdentifier);
            // The formatted price is the micros divided by a million, written with invariant
            // culture and followed by the currency code. For example, 9_990_000 EUR gives "9.99
            // EUR", where the store would format the price for the device locale with a currency
            // symbol.
            JniHandleTable.SetField(handle, "price", new Price((product.PriceAmountMicros / 1_000_000m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + product.CurrencyCode, product.PriceAmountMicros, product.CurrencyCode));
            JniHandleTable.SetField(handle, "type", ProductType.Subs);
            return Java.Lang.Object.GetObject<IStoreProduct>(handle, JniHandleOwnership.DoNotTransfer);
        }
    }

    /// <summary>
    /// IsBillingSupportedAsync ignores its context and cancellation token and always gives true.
    /// RevenueCat's own check asks Google Play billing on the device.
    /// </summary>
    public static class PurchasesUtil
    {
        /// <summary>The stand-in store supports billing (it only never charges).</summary>
        public static Task<bool> IsBillingSupportedAsync(Context context, CancellationToken cancellationToken = default) => Task.FromResult(true);
    }

    /// <summary>The product price members of the older RevenueCat API, on the current model.</summary>
    public static class StoreProductExtensions
    {
        extension(IStoreProduct product)
        {
            public long PriceAmountMicros => product.Price?.AmountMicros ?? 0;

            public string PriceCurrencyCode => product.Price?.CurrencyCode;
        }
    }
}

namespace Xamarin.RevenueCat.Android.Extensions.Exceptions
{
    public class PurchasesErrorException : Exception
    {
        public PurchasesErrorException(PurchasesError purchasesError, bool userCancelled)
            : base(purchasesError?.Message)
        {
            PurchasesError = purchasesError;
            UserCancelled = userCancelled;
        }

        public PurchasesError PurchasesError { get; }

        public bool UserCancelled { get; }
    }
}
