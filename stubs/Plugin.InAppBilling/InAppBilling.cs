// Stand-in for Plugin.InAppBilling (the old Plugin.InAppBilling.Abstractions API that our
// PurchaseManager calls). No store can be had here and nobody pays, so the store answers unpaid:
// it offers no products, every purchase attempt ends as cancelled by the user, and no purchase is
// owned. Only a test's own call to CrossInAppBilling.RecordOwnedPurchase makes a purchase owned;
// nothing in the app or its settings calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling.Abstractions
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseState
    {
        Purchased,
        Canceled,
        Pending,
        Failed
    }

    public enum ConsumptionState
    {
        NotYetConsumed,
        Consumed
    }

    public enum PurchaseError
    {
        BillingUnavailable,
        AppStoreUnavailable,
        ServiceUnavailable,
        DeveloperError,
        ItemUnavailable,
        GeneralError,
        InvalidProduct,
        ProductRequestFailed,
        UserCancelled,
        PaymentNotAllowed,
        PaymentInvalid,
        RestoreFailed,
        AlreadyOwned,
        NotOwned
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public DateTime TransactionDateUtc { get; set; }
        public string PurchaseToken { get; set; }
        public string Payload { get; set; }
        public PurchaseState State { get; set; }
        public ConsumptionState ConsumptionState { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public PurchaseError PurchaseError { get; }

        public InAppBillingPurchaseException(PurchaseError error) : base("in-app billing: " + error)
        {
            PurchaseError = error;
        }
    }

    /// <summary>
    /// Checks a store receipt. Our code passes none.
    /// </summary>
    public interface IInAppBillingVerifyPurchase
    {
        Task<bool> VerifyPurchase(string signedData, string signature, string productId, string transactionId);
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(ItemType itemType);
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload,
            IInAppBillingVerifyPurchase verifyPurchase = null);
        Task<InAppBillingPurchase> ConsumePurchaseAsync(string productId, string purchaseToken);
    }
}

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        private static readonly List<(ItemType ItemType, InAppBillingPurchase Purchase)> OwnedPurchases =
            new List<(ItemType, InAppBillingPurchase)>();

        /// <summary>
        /// This is always true here, while the library's IsSupported depends on the platform it
        /// runs on.
        /// </summary>
        public static bool IsSupported => true;

        public static IInAppBilling Current { get; } = new InAppBillingImplementation();

        /// <summary>
        /// Test hook: records a purchase as owned, as if the user had paid for it. Only tests call
        /// this.
        /// </summary>
        public static void RecordOwnedPurchase(ItemType itemType, InAppBillingPurchase purchase)
        {
            lock (OwnedPurchases)
            {
                OwnedPurchases.Add((itemType, purchase));
            }
        }

        private class InAppBillingImplementation : IInAppBilling
        {
            private ItemType? _connectedFor;

            /// <summary>
            /// This answers true without reaching any store, while the library's ConnectAsync
            /// reports whether the platform's billing service could be reached. The item type is
            /// read only by CheckConnected, which checks just that some connection was made.
            /// </summary>
            public Task<bool> ConnectAsync(ItemType itemType)
            {
                _connectedFor = itemType;
                return Task.FromResult(true);
            }

            public Task DisconnectAsync()
            {
                _connectedFor = null;
                return Task.CompletedTask;
            }

            /// <summary>
            /// The store here sells nothing, so no product is known.
            /// </summary>
            public async Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
            {
                CheckConnected();
                return Enumerable.Empty<InAppBillingProduct>();
            }

            /// <summary>
            /// This returns only the purchases that RecordOwnedPurchase recorded for this item
            /// type, not a store's purchase history.
            /// </summary>
            public async Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
            {
                CheckConnected();
                lock (OwnedPurchases)
                {
                    return OwnedPurchases.Where(p => p.ItemType == itemType).Select(p => p.Purchase).ToList();
                }
            }

            /// <summary>
            /// Nobody pays here: an owned product answers AlreadyOwned, any other ends as cancelled
            /// by the user.
            /// </summary>
            public async Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload,
                IInAppBillingVerifyPurchase verifyPurchase = null)
            {
                CheckConnected();
                lock (OwnedPurchases)
                {
                    if (OwnedPurchases.Any(p => p.Purchase.ProductId == productId))
                    {
                        throw new InAppBillingPurchaseException(PurchaseError.AlreadyOwned);
                    }
                }

                throw new InAppBillingPurchaseException(PurchaseError.UserCancelled);
            }

            /// <summary>
            /// With no store, consuming removes the recorded purchase whose product id and token
            /// both match, and marks that same object Consumed. A purchase of that product with
            /// another token answers NotOwned.
            /// </summary>
            public async Task<InAppBillingPurchase> ConsumePurchaseAsync(string productId, string purchaseToken)
            {
                CheckConnected();
                lock (OwnedPurchases)
                {
                    var index = OwnedPurchases.FindIndex(p =>
                        p.Purchase.ProductId == productId && p.Purchase.PurchaseToken == purchaseToken);
                    if (index < 0)
                    {
                        throw new InAppBillingPurchaseException(PurchaseError.NotOwned);
                    }

                    var purchase = OwnedPurchases[index].Purchase;
                    OwnedPurchases.RemoveAt(index);
                    purchase.ConsumptionState = ConsumptionState.Consumed;
                    return purchase;
                }
            }

            private void CheckConnected()
            {
                if (_connectedFor == null)
                {
                    throw new InAppBillingPurchaseException(PurchaseError.ServiceUnavailable);
                }
            }
        }
    }
}
