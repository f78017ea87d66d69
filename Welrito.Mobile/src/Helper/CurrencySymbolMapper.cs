/*
 * Turns a currency code into its symbol by scanning the platform's specific cultures the first
 * time a code is asked for, then caching the answer. The cache ignores case, so "eur" and "EUR"
 * share one entry. It also keeps fallbacks: a code that no region reports is stored as the code
 * itself.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;

namespace Welrito.Mobile.Helper
{
    /// <summary>
    /// The symbol of an ISO 4217 currency code as the platform's cultures write it (EUR to €);
    /// a code no culture knows is shown as it is.
    /// </summary>
    public static class CurrencySymbolMapper
    {
        private static readonly ConcurrentDictionary<string, string> Symbols = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static string GetCurrencySymbol(string currencyCode)
        {
            // Null, empty or blank codes give "" and never reach the cache, which cannot take a
            // null key.
            if (string.IsNullOrWhiteSpace(currencyCode))
            {
                return string.Empty;
            }

            return Symbols.GetOrAdd(currencyCode, code =>
            {
                try
                {
                    // The first region whose ISO currency symbol matches wins; cultures that
                    // RegionInfo cannot be built for become null and are skipped.
                    var region = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                                            .Select(culture => TryGetRegion(culture.Name))
                                            .FirstOrDefault(r => r != null && string.Equals(r.ISOCurrencySymbol, code, StringComparison.OrdinalIgnoreCase));
                    return region?.CurrencySymbol ?? code;
                }
                catch (Exception)
                {
                    // Any other failure during the scan also falls back to the code, and that
                    // answer is cached like a found one.
                    return code;
                }
            });
        }

        private static RegionInfo TryGetRegion(string cultureName)
        {
            try
            {
                return new RegionInfo(cultureName);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
