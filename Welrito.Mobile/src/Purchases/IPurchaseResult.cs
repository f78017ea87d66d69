using System.ComponentModel.DataAnnotations;

namespace Welrito.Mobile.Purchases
{
    public interface IPurchaseResult
    {
        /// <summary>
        /// Unique ID that is assigned to purchase completed on App Store, unique for group of Apple Subscriptions.
        /// </summary>
        [Required]
        string PurchaseId { get; }

        /// <summary>
        /// Marked required, so a result is expected to name the product that was bought.
        /// </summary>
        [Required]
        IPurchasableProduct Product { get; }

        /// <summary>
        /// Time at which your purchase occurred.
        /// </summary>
        [Required]
        DateTime TransactionDateUtc { get; }

        /// <summary>
        /// Token proving purchase on android
        /// </summary>
        [Required]
        string PurchaseToken { get; }

        /// <summary>
        /// Compare this with TransactionDateUtc only after confirming that both use the same
        /// DateTimeKind.
        /// </summary>
        [Required]
        DateTime ExpirationAt { get; }
    }
}
