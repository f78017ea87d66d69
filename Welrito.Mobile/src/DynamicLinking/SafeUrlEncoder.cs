using System;

namespace Welrito.Mobile.DynamicLinking
{
    public static class SafeUrlEncoder
    {
        /// <summary>
        /// Percent-encodes a value for a URL's query (RFC 3986 data string); null stays null.
        /// </summary>
        public static string? SafeDataUrlEncode(string? value)
        {
            return value == null ? null : Uri.EscapeDataString(value);
        }
    }
}
