/*
 * Builds new predicates from existing Func<T, bool> delegates by wrapping them in lambdas that
 * negate or combine their results. The inputs go through CheckNonNull once, when the combination
 * is built, not each time it is called.
 */
namespace Welrito.Common
{
    using System;

    public static class BoolFuncLogicalExtensions
    {
        public static Func<T, bool> Not<T>(this Func<T, bool> predicate)
        {
            predicate.CheckNonNull(nameof(predicate));
            return t => !predicate(t);
        }

        public static Func<T, bool> And<T>(this Func<T, bool> predicate1, Func<T, bool> predicate2)
        {
            predicate1.CheckNonNull(nameof(predicate1));
            predicate2.CheckNonNull(nameof(predicate2));
            // Short-circuits, so predicate2 runs only when predicate1 returned true.
            return t => predicate1(t) && predicate2(t);
        }

        public static Func<T, bool> Or<T>(this Func<T, bool> predicate1, Func<T, bool> predicate2)
        {
            predicate1.CheckNonNull(nameof(predicate1));
            predicate2.CheckNonNull(nameof(predicate2));
            // Short-circuits, so predicate2 runs only when predicate1 returned false.
            return t => predicate1(t) || predicate2(t);
        }

        public static Func<T, bool> Xor<T>(this Func<T, bool> predicate1, Func<T, bool> predicate2)
        {
            predicate1.CheckNonNull(nameof(predicate1));
            predicate2.CheckNonNull(nameof(predicate2));
            // Both predicates always run, and the result is true when exactly one of them returns
            // true.
            return t => predicate1(t) ^ predicate2(t);
        }
    }
}
