/*
 * Turns a sequence of exceptions into at most one throw: nothing for an empty sequence, the
 * exception itself for one, and an AggregateException holding all of them for two or more.
 */
namespace Welrito.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ExceptionsExtension
    {
        public static void ThrowAggregateOrFlatException(this IEnumerable<Exception> exceptions)
        {
            // The sequence is materialised once, so it is enumerated only a single time before
            // counting.
            var exceptionsList = exceptions.CheckNonNull(nameof(exceptions)).ToList();
            switch (exceptionsList.Count)
            {
                case 0:
                    return;
                case 1:
                    throw exceptionsList.Single();
                default:
                    throw new AggregateException(exceptionsList);
            }
        }
    }
}
