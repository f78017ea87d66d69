namespace Welrito.Mobile.Purchases
{
    public interface IPurchaseManager
    {
        Task<IReadOnlyList<IPurchasableProduct>> GetProductsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// isFromOnboarding tells the purchase flow whether onboarding started this purchase.
        /// </summary>
        Task PurchaseAsync(IPurchasableProduct product, bool isFromOnboarding, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike most members here, restore and preload cannot be cancelled.
        /// </summary>
        Task<bool> RestoreSubscriptionsAsync();

        Task PreloadAsync();

        /// <summary>
        /// A synchronous property, so it must be answerable without awaiting anything.
        /// </summary>
        bool AreFamilyPurchasesSupported { get; }

        /// <summary>
        /// Checks if the user cancelled a free trial.
        /// </summary>
        Task<bool> DidCancelFreeTrialAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Opens the user's subscription settings page based on the platform the user is using.
        /// </summary>
        /// <param name="cancellationToken">A token for aborting the operation if necessary.</param>
        Task OpenSubscriptionSettingsAsync(CancellationToken cancellationToken);
    }
}
