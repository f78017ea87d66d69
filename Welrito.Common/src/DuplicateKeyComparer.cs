using System;
using System.Collections.Generic;

namespace Welrito.Common
{
    /// <summary>
    /// Orders keys but never calls two keys equal, so a SortedList keeps several entries under one key
    /// (TutorialView's registered items share their order keys).
    /// </summary>
    public class DuplicateKeyComparer<TKey> : IComparer<TKey> where TKey : IComparable
    {
        public int Compare(TKey x, TKey y)
        {
            int result = x.CompareTo(y);
            return result == 0 ? 1 : result;
        }
    }
}
