using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Purchases;

namespace Welrito.Mobile.Model.TabbedPage.Subscriptions
{
    /// <summary>
    /// A store product sold as a special offer, with the offer's end and images.
    /// </summary>
    public class SpecialOfferProductModel : IPurchasableProduct
    {
        public IPurchasableProduct PurchasableProduct { get; }

        public string Id => PurchasableProduct.Id;

        public string PlatformId => PurchasableProduct.PlatformId;

        public long MicrosPrice => PurchasableProduct.MicrosPrice;

        public string CurrencyCode => PurchasableProduct.CurrencyCode;

        public DateTime? EndOfferDate { get; }

        public string Title { get; }

        public bool FreeTrialWasCanceled { get; }

        public string SmallImage { get; }

        public string Image { get; }

        /// <summary>
        /// The yearly price with its duration, e.g. "39.99 EUR / Year".
        /// </summary>
        public string PriceWithDuration => $"{MicrosPrice / 1000000.0:N2} {CurrencyCode} / {ResxHelper.Localize("SubscriptionPageYearLabel")}";

        /// <summary>
        /// The yearly price broken down per month, e.g. "3.33 EUR per month".
        /// </summary>
        public string SubPrice => $"{MicrosPrice / 1000000.0 / 12:N2} {CurrencyCode} {ResxHelper.Localize("SubscriptionPagePerMonthLabel")}";

        /// <summary>
        /// The page that sells the offer: the offer subscription page, the one offer page the
        /// Xamarin.Forms app has (the seasonal offer pages exist only in the MAUI version).
        /// </summary>
        public string GetOfferPage() => "OfferSubscriptionPage";

        public SpecialOfferProductModel(IPurchasableProduct product, DateTime? endOfferDate = null, string title = null,
                                        bool freeTrialWasCanceled = false, string smallImage = null, string image = null)
        {
            PurchasableProduct = product;
            EndOfferDate = endOfferDate;
            Title = title;
            FreeTrialWasCanceled = freeTrialWasCanceled;
            SmallImage = smallImage;
            Image = image;
        }
    }
}
