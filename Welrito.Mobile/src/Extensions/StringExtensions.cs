/*
 * Replaces each regular space with a U+00A0 no-break space; null input returns null.
 */
using System;

namespace Welrito.Mobile.Extensions
{
    public static class StringExtensions
    {
        public static string MakeSpacesNonBreaking(this string str)
        {
            return str?.Replace(" ", "\u00A0");
        }
    }
}
