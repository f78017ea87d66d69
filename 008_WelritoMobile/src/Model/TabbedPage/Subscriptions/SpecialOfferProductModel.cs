using System;
using Welrito.Mobile.Purchases;

namespace Welrito.Mobile.Model.TabbedPage.Subscriptions
{
    /// <summary>
    /// A store product sold as a special offer, with the offer's end and images.
    /// </summary>
    public class SpecialOfferProductModel : IPurchasableProduct
    {
        public IPurchasableProduct Product { get; }

        public string Id => Product.Id;

        public string PlatformId => Product.PlatformId;

        public long MicrosPrice => Product.MicrosPrice;

        public string CurrencyCode => Product.CurrencyCode;

        public DateTime? EndOfferDate { get; }

        public string DisplayName { get; }

        public bool FreeTrialWasCanceled { get; }

        public string SmallImage { get; }

        public string Image { get; }

        public SpecialOfferProductModel(IPurchasableProduct product, DateTime? endOfferDate = null, string displayName = null,
                                        bool freeTrialWasCanceled = false, string smallImage = null, string image = null)
        {
            Product = product;
            EndOfferDate = endOfferDate;
            DisplayName = displayName;
            FreeTrialWasCanceled = freeTrialWasCanceled;
            SmallImage = smallImage;
            Image = image;
        }
    }
}
