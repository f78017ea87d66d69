/*
 * Adds a sequence to a HashSet and reports whether every element was new.
 */
namespace Welrito.Common
{
    using System.Collections.Generic;

    public static class HashSetExtensions
    {
        public static bool AddRange<T>(
            this HashSet<T> hashSet,
            IEnumerable<T> values)
        {
            hashSet.CheckNonNull(nameof(hashSet));
            values.CheckNonNull(nameof(values));

            var addedAll = true;
            // Keeps adding after a duplicate. The result becomes false if any value was already
            // present, including a value repeated within values itself, and an empty sequence
            // returns true.
            foreach (var item in values)
            {
                if (!hashSet.Add(item))
                {
                    addedAll = false;
                }
            }

            return addedAll;
        }
    }
}
