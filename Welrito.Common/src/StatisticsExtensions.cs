using System;
using System.Collections.Generic;
using System.Linq;

namespace Welrito.Common;

public static class StatisticsExtensions
{
    /// <summary>
    /// The middle value, or the mean of the two middle values for an even count. Throws for an
    /// empty sequence.
    /// </summary>
    public static double Median(this IEnumerable<double> values)
    {
        var sorted = values.OrderBy(v => v).ToList();
        if (sorted.Count == 0)
            throw new InvalidOperationException("Cannot calculate the median of an empty sequence.");

        var middle = sorted.Count / 2;
        return sorted.Count % 2 == 1 ? sorted[middle] : (sorted[middle - 1] + sorted[middle]) / 2;
    }

    /// <summary>
    /// The most frequent value (the smallest one on a tie), or -1 for an empty sequence.
    /// </summary>
    public static int Mode(this IEnumerable<int> values)
        => values.GroupBy(v => v)
            .OrderByDescending(g => g.Count())
            .ThenBy(g => g.Key)
            .Select(g => g.Key)
            .DefaultIfEmpty(-1)
            .First();
}
