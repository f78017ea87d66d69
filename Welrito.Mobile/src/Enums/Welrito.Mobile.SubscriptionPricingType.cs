/*
 * Billing periods a subscription price can cover: annual or monthly.
 */
namespace Welrito.Mobile.Enums
{
    public enum SubscriptionPricingType
    {
        Annually,
        Monthly
    }
}
