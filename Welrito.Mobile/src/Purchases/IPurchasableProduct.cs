using System.ComponentModel.DataAnnotations;

namespace Welrito.Mobile.Purchases
{
    /// <summary>
    /// MicrosPrice counts millionths of the currency unit. For example, 9990000 with CurrencyCode
    /// EUR means 9.99 EUR.
    /// </summary>
    public interface IPurchasableProduct
    {
        // Defined in 'App Store Connect' on the platform
        [Required]
        string Id { get; }

        // The configured platform id
        [Required]
        string PlatformId { get; }

        // Price getter
        [Required]
        long MicrosPrice { get; }

        // Currency details
        [Required]
        string CurrencyCode { get; }    // e.g. USD, EUR
    }
}
