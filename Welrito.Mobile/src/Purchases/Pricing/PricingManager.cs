/*
 * Supplies the store product identifier for each subscription option as a constant string. Nothing
 * is computed or looked up, so an identifier changes only when its literal is edited.
 */
namespace Welrito.Mobile.Purchases.Pricing
{
    public class PricingManager : IPricingManager
    {
        public string GetQuarterlyIdentifier()
        {
            return "ft0_p8_3mpremium";
        }
        
        public string GetOneYearIdentifier()
        {
            return "ft7_p8_1ypremium";
        }

        public string GetOfferIdentifier()
        {
            return "ft0_p8_specialoffer";
        }

        public string GetMonthlyIdentifier()
        {
            return "ft0_p8_1mpremium";
        }

        public string GetOneYearWithoutFreeTrialIdentifier()
        {
            return "ft0_p8_1ypremium";
        }

        public string GetDiscountedOneYearIdentifier()
        {
            return "ft0_p9_1yoffer";
        }
    }
}
