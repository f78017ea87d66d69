using Prism.Mvvm;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Purchases;

namespace Welrito.Mobile.Model.TabbedPage.Subscriptions
{
    /// <summary>
    /// A store product as one card of the simple subscription page: its price per period and per
    /// month, and for the yearly plan the saving against paying the monthly price for a year. The
    /// yearly product is the one with the free trial (the pricing manager's one-year identifier).
    /// </summary>
    public class SimpleSubscriptionProductModel : BindableBase
    {
        private const double MicroMultiplier = 1_000_000d;

        private bool _isSelected;

        public IPurchasableProduct PurchasableProduct { get; }

        public SubscriptionPricingType PricingType { get; }

        public bool HasFreeTrial => PricingType == SubscriptionPricingType.Annually;

        public string Title { get; }

        public string PriceDescription { get; }

        public string MonthlyPriceDescription { get; }

        public string NonDiscountPriceDescription { get; }

        public bool IsShowDiscountPrice { get; }

        public bool HasDiscount => DiscountPercent > 0;

        public int DiscountPercent { get; }

        public string DiscountDescription => HasDiscount ? $"-{DiscountPercent}%" : string.Empty;

        public bool HasOfferName => !string.IsNullOrEmpty(OfferName);

        public string OfferName { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <param name="monthlyMicrosPrice">the monthly plan's price, the reference the saving is measured against</param>
        public SimpleSubscriptionProductModel(IPurchasableProduct product, SubscriptionPricingType pricingType, long monthlyMicrosPrice)
        {
            PurchasableProduct = product;
            PricingType = pricingType;

            var currency = CurrencySymbolMapper.GetCurrencySymbol(product.CurrencyCode);
            var price = product.MicrosPrice / MicroMultiplier;
            var months = pricingType == SubscriptionPricingType.Annually ? 12 : 1;
            var pricingKey = pricingType == SubscriptionPricingType.Annually ? "SimpleSubscriptionPageAnnuallyPricing" : "SimpleSubscriptionPageMonthlyPricing";
            // What the same period costs at the monthly plan's price, e.g. 9.99 * 12 = 119.88.
            var nonDiscountPrice = monthlyMicrosPrice * months / MicroMultiplier;

            Title = ResxHelper.Localize(pricingType == SubscriptionPricingType.Annually ? "SimpleSubscriptionPageAnnuallyTitle" : "SimpleSubscriptionPageMonthlyTitle");
            PriceDescription = ResxHelper.Localize(pricingKey, price.ToString("F2"), currency);
            MonthlyPriceDescription = ResxHelper.Localize("SimpleSubscriptionPageMonthlyPricing", MathHelper.TruncateToDecimalPlace(price / months, 2).ToString("F2"), currency);
            NonDiscountPriceDescription = ResxHelper.Localize(pricingKey, nonDiscountPrice.ToString("F2"), currency);
            IsShowDiscountPrice = nonDiscountPrice > price;
            DiscountPercent = IsShowDiscountPrice ? (int)((nonDiscountPrice - price) / nonDiscountPrice * 100) : 0;
            OfferName = HasDiscount ? ResxHelper.Localize("SimpleSubscriptionPageBestPriceLabel") : null;
        }
    }
}
