/*
 * Splits a list into consecutive sublists of a fixed size, keeping the original order; an empty
 * list gives an empty result.
 */
using System;
using System.Collections.Generic;

namespace Welrito.Mobile.Extensions
{
    public static class ListExtensions
    {
        public static List<List<T>> SplitIntoChunks<T>(this List<T> list, int chunkSize)
        {
            if (chunkSize <= 0)
            {
                throw new ArgumentException("chunkSize must be greater than 0.");
            }

            var chunks = new List<List<T>>();

            for (var i = 0; i < list.Count; i += chunkSize)
            {
                var remainingCount = list.Count - i;

                // Only the last chunk can be shorter: with 7 items and chunkSize 3, i runs 0, 3,
                // 6, giving sizes 3, 3, 1.
                var size = remainingCount > chunkSize ? chunkSize : remainingCount ;

                chunks.Add(list.GetRange(i, size));
            }

            return chunks;
        }
    }
}
