/*
 * Gives derived collections an icon list that they fill through the extension method, which wraps
 * each key and character pair in a new Icon.
 */
using System.Collections.Generic;

namespace Welrito.Mobile.CustomControls.IconFontControls
{
    public abstract class IconCollectionBase
    {
        public IList<Icon> Icons { get; } = new List<Icon>();
    }

    public static class Extensions
    {
        public static void Add(this IList<Icon> list, string key, char character)
        {
            list.Add(new Icon(key, character));
        }
    }
}
