/*
 * Treats two items as equal when their Id values match, so identity is decided by Id rather than
 * by reference.
 */
namespace Welrito.Common
{
    using System.Collections.Generic;

    public class IdComparer<T> : IEqualityComparer<T>
        where T : IHasId
    {
        public bool Equals(T x, T y)
        {
            var firstId = x?.Id;
            var secondId = y?.Id;

            // If one Id is present and the other missing, the items are unequal. If both are
            // missing, including when both items are null, they are equal.
            if (firstId.HasValue != secondId.HasValue)
            {
                return false;
            }

            return !firstId.HasValue || firstId == secondId;
        }

        public int GetHashCode(T obj)
        {
            // Hashes only the Id, in line with Equals, which compares only Ids.
            return obj.Id.GetHashCode();
        }
    }
}
