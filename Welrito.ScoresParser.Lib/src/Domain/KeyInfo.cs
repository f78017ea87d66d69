/*
 * Pairs a key signature's count of fifths with major or minor, using Tuple value equality.
 */
using System;

namespace Welrito.ScoresParser.Lib.Domain
{
    public class KeyInfo : Tuple<int, KeyType>
    {
        public int Fifths => base.Item1;
        public KeyType Type => base.Item2;

        public KeyInfo(int fifths, KeyType type) : base(fifths, type)
        {
        }
    }
}
