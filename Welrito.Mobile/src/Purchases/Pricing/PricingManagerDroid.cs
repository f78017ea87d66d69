/*
 * Supplies fixed product identifier strings through IPricingManager. Each method returns one
 * constant literal.
 */
namespace Welrito.Mobile.Purchases.Pricing;

public class PricingManagerDroid : IPricingManager
{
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
}
