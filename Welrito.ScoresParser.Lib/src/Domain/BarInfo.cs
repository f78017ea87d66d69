/*
 * Holds a bar's numerator and denominator on top of Tuple, so equality and hashing compare both
 * values; a negative value throws, while zero is accepted.
 */
using System;

namespace Welrito.ScoresParser.Lib.Domain
{
    public class BarInfo : Tuple<int, int>
    {
        public int Numerator => base.Item1;
        public int Denominator => base.Item2;

        public BarInfo(int numerator, int denominator) : base(numerator, denominator)
        {
            if (numerator < 0) throw new ArgumentOutOfRangeException(nameof(numerator), numerator , "< 0");
            if (denominator < 0) throw new ArgumentOutOfRangeException(nameof(denominator), denominator, "< 0");
        }
    }
}
