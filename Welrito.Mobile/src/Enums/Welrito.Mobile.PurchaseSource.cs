namespace Welrito.Mobile.Enums
{
    /// <summary>
    /// Enum to differentiate valid subscriptions from legacy and revenue cat
    /// </summary>
    public enum PurchaseSource
    {
        /// <summary>
        /// Legacy is 0, so an unset source reads as Legacy.
        /// </summary>
        Legacy = 0,
        RevenueCat = 1
    }
}
