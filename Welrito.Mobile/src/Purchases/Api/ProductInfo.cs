/*
 * Pairs a store product's id, localized name, description and price text with the
 * PurchasableProduct it maps to.
 */
using Welrito.Common;

namespace Welrito.Mobile.Purchases.Api
{
    public class ProductInfo
    {
        public string Id { get; }
        public string LocalizedName { get; }
        public string LocalizedDescription { get; }
        public string LocalizedPrice { get; }
        public PurchasableProduct Product { get; }

        public ProductInfo(string id, string localizedName, string localizedDescription, string localizedPrice, PurchasableProduct product)
        {
            // Each value passes through CheckNonNull with its parameter name before it is stored.
            Id = id.CheckNonNull(nameof(id));
            LocalizedName = localizedName.CheckNonNull(nameof(localizedName));
            LocalizedDescription = localizedDescription.CheckNonNull(nameof(localizedDescription));
            LocalizedPrice = localizedPrice.CheckNonNull(nameof(localizedPrice));
            Product = product.CheckNonNull(nameof(product));
        }
    }
}
