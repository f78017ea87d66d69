/*
 * Subscription period kinds with fixed numeric values from zero to three.
 */
namespace Welrito.Mobile.Purchases
{
    public enum RevenueCatPeriodType
    {
        Normal = 0,
        Intro = 1,
        Trial = 2,
        Unknown = 3,
    }
}
