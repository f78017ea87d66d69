/*
 * Keeps a process-wide registry of icon fonts, keyed by font family, and searches it to resolve an
 * icon or a key. AddIconFont silently ignores a font whose family is already registered. Both
 * lookups return the first match found while enumerating, in an order the concurrent dictionary
 * doesn't define, or null when nothing matches.
 */
using System.Collections.Concurrent;
using System.Linq;

namespace Welrito.Mobile.CustomControls.IconFontControls
{
    public static class Iconize
    {
        private static readonly ConcurrentDictionary<string, IIconFont> IconFonts = new ConcurrentDictionary<string, IIconFont>();
        public static void AddIconFont(IIconFont iconFontToAdd)
        {
            IconFonts.TryAdd(iconFontToAdd.FontFamily, iconFontToAdd);
        }

        public static IIconFont FindIconFontOf(Icon icon)
        {
            return IconFonts.Values.FirstOrDefault(font => font.HasIcon(icon));
        }

        public static Icon FindIconForKey(string iconKey)
        {
            if (string.IsNullOrWhiteSpace(iconKey))
            {
                return null;
            }

            var iconFont = IconFonts.Values.FirstOrDefault(x => x.Keys.Contains(iconKey));
            return iconFont?.GetIcon(iconKey);
        }
    }
}
