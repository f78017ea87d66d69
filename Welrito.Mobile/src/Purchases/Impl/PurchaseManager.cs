/*
 * Wraps the in-app billing plugin to list store products, buy a product and recover a purchase
 * whose follow-up work never finished. Before each purchase a unique payload is written to the
 * Akavache local machine cache under one fixed key and passed to the store. The key is cleared
 * only after the caller's success callback has run, or when the store returns no purchase or a
 * state other than Purchased. HandleUncommittedProductAsync, which PurchaseProductAsync calls
 * first, searches the store's purchases for that payload so it can run the callback again. Each
 * store operation connects for one item type and disconnects in a finally block, and billing
 * errors are logged and rethrown as PurchaseException with a mapped type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Akavache;

using Newtonsoft.Json;

using NLog;

using Plugin.InAppBilling.Abstractions;

using Welrito.Common;
using Welrito.Common.GuidGenerator;
using Welrito.Mobile.LocalCache;
using Welrito.Mobile.Purchases.Api;
using Welrito.Mobile.Purchases.Exceptions;

using Xamarin.Forms;

namespace Welrito.Mobile.Purchases.Impl
{
    public class PurchaseManager : IPurchaseManager
    {
        /// <summary>
        /// Cache key holding the payload of the purchase in progress; while it exists, the purchase
        /// may not have been committed by the callback.
        /// </summary>
        public const string LastPurchaseKey = "lastpurchase";
        private static Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GetManager is called again for every store operation rather than being kept in a field.
        /// </summary>
        private readonly ICrossInAppBillingProvider _provider;
        private readonly IGuidGenerator _guidGenerator;

        public PurchaseManager(
            ICrossInAppBillingProvider provider,
            IGuidGenerator guidGenerator)
        {
            _provider = provider;
            _guidGenerator = guidGenerator;
        }

        /// <summary>
        /// Parameterless constructor that wires the concrete billing provider and a random GUID
        /// generator.
        /// </summary>
        public PurchaseManager() : this(
            new CrossInAppBillingProvider(), 
            new RandomGuidGenerator())
        {
        }

        /// <summary>
        /// Returns an empty list when payments are unsupported. Otherwise it runs two separate
        /// connect, query and disconnect rounds, one per item type, because each ConnectAsync call
        /// takes a single ItemType.
        /// </summary>
        public async Task<IEnumerable<ProductInfo>> GetProductInfosAsync()
        {
            if (!_provider.IsPaymentSupported())
            {
                return new List<ProductInfo>();
            }

            try
            {
                IEnumerable<InAppBillingProduct> inAppProducts;
                try
                {
                    // The PurchaseException thrown here is not an InAppBillingPurchaseException,
                    // so the general catch logs it and rethrows it unchanged; the finally block
                    // still disconnects.
                    if (!await _provider.GetManager().ConnectAsync(ItemType.InAppPurchase))
                    {
                        Logger.Error("unable to list in app purchase products because of a connectivity issue");
                        throw new PurchaseException(PurchaseExceptionType.PurchaseSystemConnectivityError);
                    }

                    // Ids are filtered by IsSubscription so each query asks only for products of
                    // the type just connected.
                    var inAppPurchaseIds = PurchasableProduct.Values.Where(p => !p.IsSubscription).Select(p => p.ProductId).ToArray();
                    inAppProducts = await _provider.GetManager().GetProductInfoAsync(ItemType.InAppPurchase, inAppPurchaseIds) ?? Enumerable.Empty<InAppBillingProduct>();
                }
                finally
                {
                    // always disconnect, even if error occurred
                    await _provider.GetManager().DisconnectAsync();
                }

                IEnumerable<InAppBillingProduct> subscriptions;
                try
                {
                    if (!await _provider.GetManager().ConnectAsync(ItemType.Subscription))
                    {
                        Logger.Error("unable to list subscription products because of a connectivity issue");
                        throw new PurchaseException(PurchaseExceptionType.PurchaseSystemConnectivityError);
                    }

                    var subscriptionIds = PurchasableProduct.Values.Where(p => p.IsSubscription).Select(p => p.ProductId).ToArray();
                    subscriptions = await _provider.GetManager().GetProductInfoAsync(ItemType.Subscription, subscriptionIds) ?? Enumerable.Empty<InAppBillingProduct>();
                }
                finally
                {
                    // always disconnect, even if error occurred
                    await _provider.GetManager().DisconnectAsync();
                }

                // Select is lazy, so the ProductInfo objects and the GetByProductId lookups are
                // built while the caller enumerates the result, after this method's catch blocks
                // have already exited.
                return Enumerable.Concat(inAppProducts, subscriptions)
                    .Select(p =>  new ProductInfo(
                         p.ProductId,
                         p.Name,
                         p.Description,
                         p.LocalizedPrice,
                         PurchasableProduct.GetByProductId(p.ProductId)));
            }
            catch (InAppBillingPurchaseException billingException)
            {
                Logger.Error(billingException, "unable to list products because of {0}", billingException.PurchaseError);
                throw new PurchaseException(GetPurchaseExceptionType(billingException), billingException);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "unable to list products because of {0}", exception.Message);
                throw;
            }
        }

        /// <summary>
        /// Settles any purchase left uncommitted by an earlier call, using the same callback,
        /// before a new payload overwrites the cache key. If that recovery throws, the new purchase
        /// never starts.
        /// </summary>
        public async Task<PurchaseResult> PurchaseProductAsync(
            PurchasableProduct product, Func<PurchasableProduct, Task> purchaseSuccessAction)
        {
            await HandleUncommittedProductAsync(purchaseSuccessAction);

            // Produces "taltatra-purchase-payload-" followed by a fresh GUID, so each attempt's
            // payload matches exactly one store purchase.
            var taltatraPurchasePayload = $"taltatra-purchase-payload-{_guidGenerator.NewGuid()}";
            // Written before the store is contacted, so a crash at any later point leaves the key
            // behind for HandleUncommittedProductAsync.
            BlobCache.LocalMachine.InsertObject(LastPurchaseKey, taltatraPurchasePayload);

            NotNullUtil.CheckNonNull(product, nameof(product));
            if (!_provider.IsPaymentSupported())
            {
                // Returns a fixed result without contacting the store or invoking the callback.
                return new PurchaseResult("noproduct", DateTime.UtcNow, "noproductpurchasetoken");
            }

            try
            {
                // Subscriptions and one-time items need different connection and purchase types.
                ItemType itemType = product.IsSubscription ? ItemType.Subscription : ItemType.InAppPurchase;
                if (!await _provider.GetManager().ConnectAsync(itemType))
                {
                    Logger.Error("unable to purchase {0} because of a connectivity issue", product.ProductId);
                    throw new PurchaseException(PurchaseExceptionType.PurchaseSystemConnectivityError);
                }

                // The payload is stored with the purchase, so HandleUncommittedProductAsync can
                // later find it through the purchase's Payload.
                var purchase = await _provider
                    .GetManager()
                    .PurchaseAsync(product.ProductId, itemType, taltatraPurchasePayload, null);

                // Nothing was bought, so the key is cleared and later recovery will not look for
                // this payload.
                if (purchase == null)
                {
                    await ClearUncommittedPurchase();
                    Logger.Error("unable to purchase {0}", product.ProductId);
                    throw new PurchaseException(PurchaseExceptionType.UnknownError);
                }

                // Any state other than Purchased also clears the key before throwing, so this
                // purchase is never replayed.
                if (purchase.State != PurchaseState.Purchased)
                {
                    await ClearUncommittedPurchase();
                    Logger.Warn("unable to purchase {0} because purchase state id {1}", product.ProductId, purchase.State);
                    throw new InvalidPurchaseStateException(purchase.State);
                }

                // Consumption runs only on platforms other than iOS. If it fails, the key is not
                // cleared, so the next HandleUncommittedProductAsync call still looks for this
                // purchase.
                if (product.ConsumeAfterPurchase && Device.RuntimePlatform != Device.iOS)
                {
                    var consumptionResult = await _provider.GetManager()
                        .ConsumePurchaseAsync(product.ProductId, purchase.PurchaseToken);
                    if (consumptionResult.ConsumptionState != ConsumptionState.Consumed)
                    {
                        Logger.Error("unable to consume {0} with token {1} because of {2}",
                            product.ProductId, purchase.PurchaseToken, consumptionResult.ConsumptionState);
                        throw new PurchaseException(PurchaseExceptionType.ConsumptionError);
                    }
                }

                // The callback runs before the key is cleared. If it throws or the app stops here,
                // the payload stays cached and the callback is retried by the next recovery pass.
                await purchaseSuccessAction(product);
                await ClearUncommittedPurchase();

                return new PurchaseResult(purchase.Id, purchase.TransactionDateUtc, purchase.PurchaseToken);
            }
            catch (InAppBillingPurchaseException billingException)
            {
                Logger.Error(billingException, "unable to purchase {0} because of {1}", product.ProductId, billingException.PurchaseError);
                throw new PurchaseException(GetPurchaseExceptionType(billingException), billingException);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "unable to purchase {0} because of {1}", product.ProductId, exception.Message);
                throw;
            }
            finally
            {
                // This single disconnect also runs after a failed connect or a thrown exception.
                await _provider.GetManager().DisconnectAsync();
            }
        }

        /// <summary>
        /// Does nothing when no payload is cached. Only in-app purchases are searched, so a
        /// subscription never matches. The handler runs only when a purchase carries the cached
        /// payload and its product id resolves to a PurchasableProduct. The key is cleared even
        /// when nothing matches, but it is left in place if the handler or the store lookup throws.
        /// </summary>
        public async Task HandleUncommittedProductAsync(Func<PurchasableProduct, Task> uncommittedProductHandler)
        {
            var taltatraPurchasePayload =
                await LocalCacheUtil.GetObjectOrDefaultAsync<string>(BlobCache.LocalMachine, LastPurchaseKey);
            if (taltatraPurchasePayload == null)
            {
                return;
            }

            PurchasableProduct purchasedProduct = null;
            try
            {
                IEnumerable<InAppBillingPurchase> inAppPurchases;
                try
                {
                    if (!await _provider.GetManager().ConnectAsync(ItemType.InAppPurchase))
                    {
                        Logger.Error("unable to list in app purchases because of a connectivity issue");
                        throw new PurchaseException(PurchaseExceptionType.PurchaseSystemConnectivityError);
                    }

                    inAppPurchases = await _provider.GetManager().GetPurchasesAsync(ItemType.InAppPurchase) ?? Enumerable.Empty<InAppBillingPurchase>();
                }
                finally
                {
                    // always disconnect, even if error occurred
                    await _provider.GetManager().DisconnectAsync();
                }

                // SingleOrDefault throws if two purchases share the payload; the catch below logs
                // that and rethrows it.
                var purchase = inAppPurchases.SingleOrDefault(p => p.Payload == taltatraPurchasePayload);
                if (purchase != null)
                {
                    purchasedProduct = PurchasableProduct.GetByProductId(purchase.ProductId);
                    if (purchasedProduct != null)
                    {
                        await uncommittedProductHandler(purchasedProduct);
                    }
                }

                await ClearUncommittedPurchase();
            }
            catch (Exception e)
            {
                // purchasedProduct is still null in this log entry when the failure happened
                // before the product lookup.
                Logger.Fatal(e, "failed to recommit purchase of {0} ({1})", purchasedProduct?.ProductId, taltatraPurchasePayload);
                throw;
            }
        }

        /// <summary>
        /// Invalidate removes the key and Flush writes the change to disk, so the removal survives
        /// an app restart.
        /// </summary>
        private static async Task ClearUncommittedPurchase()
        {
            await BlobCache.LocalMachine.Invalidate(LastPurchaseKey);
            await BlobCache.LocalMachine.Flush();
        }

        /// <summary>
        /// Maps plugin billing errors to the app's exception types. For example, UserCancelled maps
        /// to UserCancelled, AlreadyOwned and NotOwned both map to ConsumptionError, and any code
        /// not listed maps to UnknownError.
        /// </summary>
        private static PurchaseExceptionType GetPurchaseExceptionType(InAppBillingPurchaseException billingException)
        {
            switch (billingException.PurchaseError)
            {
                case PurchaseError.BillingUnavailable:
                case PurchaseError.AppStoreUnavailable:
                case PurchaseError.ServiceUnavailable:
                    return PurchaseExceptionType.PurchaseSystemOffline;
                case PurchaseError.DeveloperError:
                case PurchaseError.ItemUnavailable:
                case PurchaseError.GeneralError:
                case PurchaseError.InvalidProduct:
                case PurchaseError.ProductRequestFailed:
                    return PurchaseExceptionType.GeneralError;
                case PurchaseError.UserCancelled:
                    return PurchaseExceptionType.UserCancelled;
                case PurchaseError.PaymentNotAllowed:
                    return PurchaseExceptionType.PaymentNotAllowed;
                case PurchaseError.PaymentInvalid:
                    return PurchaseExceptionType.PaymentInvalid;
                case PurchaseError.RestoreFailed:
                    return PurchaseExceptionType.RestoreError;
                case PurchaseError.AlreadyOwned:
                case PurchaseError.NotOwned:
                    return PurchaseExceptionType.ConsumptionError;
                default:
                    return PurchaseExceptionType.UnknownError;
            }
        }
    }
}
