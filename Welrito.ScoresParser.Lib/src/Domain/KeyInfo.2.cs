/*
 * Pairs an integer index with a key type in an immutable tuple.
 */
using System;

namespace Welrito.ScoresParser.Lib.Domain
{
    public class KeyInfo(int index, KeyType Type) : Tuple<int, KeyType>(index, Type)
    {
        /// <summary>
        /// The index has no named property and is read through Item1.
        /// </summary>
        public KeyType Type { get => Item2; }
    }
}
