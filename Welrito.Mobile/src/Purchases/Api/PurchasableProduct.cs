/*
 * Defines a fixed set of purchasable products as static instances, each with a store id resolved
 * per platform and instrument group, plus subscription and consume flags. Values yields the five
 * products in a fixed order, and GetByProductId finds one by its resolved id.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Welrito.Mobile.Purchases.Api
{
    public class PurchasableProduct
    {
        public static readonly PurchasableProduct Gift1 = new PurchasableProduct("gift1", false, true);
        public static readonly PurchasableProduct Gift2 = new PurchasableProduct("gift2", false, true);
        public static readonly PurchasableProduct Gift3 = new PurchasableProduct("gift3", false, true);

        public static readonly PurchasableProduct PlaytimeRefill = new PurchasableProduct("energyrefill", false, true);

        public static readonly PurchasableProduct AddUnlimitedPlayTimeFor30Days = new PurchasableProduct("30daysnoenergyloss", false, true);

        public string ProductId { get; }
        public bool IsSubscription { get; }

        public bool ConsumeAfterPurchase { get; }

        private PurchasableProduct(string generalProductId, bool isSubscription, bool consumeAfterPurchase)
        {
            // The id is resolved once, when the static fields initialize on first use of the
            // class, so App.Settings must hold the instrument group by then; later changes to that
            // setting are not reflected.
            ProductId = GetSpecificProductId(generalProductId);
            IsSubscription = isSubscription;
            ConsumeAfterPurchase = consumeAfterPurchase;
        }

        private string GetSpecificProductId(string generalProductId)
        {
            var instrument = App.Settings.InstrumentGroupInternalName;

            // On iOS a group other than Trumpet adds a suffix, so gift1 with group Violin becomes
            // gift14violin; Trumpet and all other platforms keep the general id.
            if (Device.RuntimePlatform == Device.iOS)
            {
                switch (instrument)
                {
                    case "Trumpet":
                        return generalProductId;
                    default:
                        return $"{generalProductId}4{instrument.ToLowerInvariant()}";
                }
            }

            return generalProductId;
        }

        public static IEnumerable<PurchasableProduct> Values
        {
            get
            {
                yield return Gift1;
                yield return Gift2;
                yield return Gift3;
                yield return PlaytimeRefill;
                yield return AddUnlimitedPlayTimeFor30Days;
            }
        }

        public static PurchasableProduct GetByProductId(string productId)
        {
            // Returns null when no resolved id matches; the string comparison is ordinal and
            // case-sensitive.
            return Values.FirstOrDefault(t => t.ProductId == productId);
        }
    }
}
