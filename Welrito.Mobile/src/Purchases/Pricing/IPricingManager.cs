/*
 * Returns product identifiers per plan: monthly, quarterly, yearly, yearly without free trial,
 * discounted yearly and offer.
 */
namespace Welrito.Mobile.Purchases.Pricing
{
    public interface IPricingManager
    {
        string GetQuarterlyIdentifier();

        string GetOneYearIdentifier();

        string GetOfferIdentifier();

        string GetMonthlyIdentifier();

        string GetOneYearWithoutFreeTrialIdentifier();

        string GetDiscountedOneYearIdentifier();
    }
}
