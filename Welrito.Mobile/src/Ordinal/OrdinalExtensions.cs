/*
 * Overwrites each item's Ordinal with its position and returns the items, in that order, as a
 * list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Welrito.Mobile.Ordinal
{
    public static class OrdinalExtensions
    {
        /// <summary>
        /// Numbers the items in their current order, from 0.
        /// </summary>
        public static IReadOnlyList<T> AssignOrdinals<T>(this IEnumerable<T> items) where T : IHasOrdinal
        {
            // Enumerates the source once; empty input gives an empty list.
            var list = items.ToList();
            for (var i = 0; i < list.Count; i++)
            {
                list[i].Ordinal = i;
            }

            return list;
        }
    }
}
