/*
 * Runs in-app purchases through IPurchaseManager and, when a product is handed back, calls the
 * matching server action through the auth manager's client. Both public methods treat a user
 * cancellation as a logged behavior event and rethrow every other PurchaseException. Only two
 * products trigger server calls: a playtime refill and thirty days without energy consumption.
 */
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Auth;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Purchases.Api;
using Welrito.Mobile.Purchases.Exceptions;
using Welrito.Mobile.RestClient.Proxy;

namespace Welrito.Mobile.Helper
{
    public static class PurchaseHelper
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        public static async Task HandleUncommittedProductAsync(IPurchaseManager purchaseManager, IAuthManager authManager, IBehaviorTracker behaviorTracker)
        {
            try
            {
                // The purchase manager hands any uncommitted product to this callback, which runs
                // the same server action as a fresh purchase.
                await purchaseManager.HandleUncommittedProductAsync(async uncommittedProduct => await HandleTaltatraActionAfterProductPurchaseAsync(authManager, uncommittedProduct));
            }
            catch (PurchaseException purchaseException)
            {
                // A cancellation is not an error for the caller, so the task completes normally.
                if (purchaseException.ExceptionType == PurchaseExceptionType.UserCancelled)
                {
                    behaviorTracker.LogEvent("[PURCHASE CANCELLED]");
                }
                else
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
        }
        public static async Task PurchaseProductAndHandleTaltatraActionAsync(IPurchaseManager purchaseManager, IAuthManager authManager, PurchasableProduct productToBePurchased, IBehaviorTracker behaviorTracker)
        {
            try
            {
                await purchaseManager.PurchaseProductAsync(productToBePurchased, async purchasedProduct =>
                {
                    // If the product IDs differ, the mismatch is only logged at Fatal level: no
                    // server action runs and no exception is raised, so the caller's task still
                    // succeeds.
                    if (productToBePurchased.ProductId == purchasedProduct.ProductId)
                    {
                        await HandleTaltatraActionAfterProductPurchaseAsync(authManager, purchasedProduct);
                    }
                    else
                    {
                        Logger.Fatal("The product({0}) that wanted to be bought does not match the product({1}) that was bought",productToBePurchased.ProductId, purchasedProduct.ProductId);
                    }
                });
            }
            catch (PurchaseException purchaseException)
            {
                if (purchaseException.ExceptionType == PurchaseExceptionType.UserCancelled)
                {
                    behaviorTracker.LogEvent("[PURCHASE CANCELLED]");
                }
                else
                {
                    throw;
                }
            }
        }

        private static async Task HandleTaltatraActionAfterProductPurchaseAsync(IAuthManager authManager, PurchasableProduct purchasableProduct)
        {
            // Any product other than these two makes no server call.
            if (purchasableProduct == PurchasableProduct.PlaytimeRefill)
            {
                await HandleTaltatraActionForPlaytimeRefillAsync(authManager);
            }
            else if (purchasableProduct == PurchasableProduct.AddUnlimitedPlayTimeFor30Days)
            {
                await HandleTaltatraActionForAddUnlimitedPlayTimeFor30DaysAsync(authManager);
            }
        }

        private static async Task HandleTaltatraActionForPlaytimeRefillAsync(IAuthManager authManager)
        {

            await authManager.GetFromServiceAsync(async client => await client.RefillUserEnergyWithHttpMessagesAsync());
        }

        private static async Task HandleTaltatraActionForAddUnlimitedPlayTimeFor30DaysAsync(IAuthManager authManager)
        {
            // 30 × 24 × 60 × 60 = 2,592,000 seconds, passed as the period length.
            const int thirtyDaysInSeconds = 30 * 24 * 60 * 60;
            await authManager.GetFromServiceAsync(async client => await client.AddNoEnergyConsumptionPeriodWithHttpMessagesAsync(thirtyDaysInSeconds));
        }
    }
}
