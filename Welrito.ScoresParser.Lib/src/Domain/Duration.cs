/*
 * Models note lengths as a fraction of a whole note, starting from fixed undotted values from
 * 1024th up to maxima and deriving dotted and tuplet lengths from them. ValueOf looks up the
 * undotted value by type name, builds the derived instance and keeps it in a static cache, so
 * repeated requests with the same type, dots and tuplet counts return one shared object. CompareTo
 * orders instances by that fraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welrito.ScoresParser.Lib.Domain
{
    public sealed class Duration : IComparable<Duration>
    {
        public static readonly Duration D1024Th = new Duration("1024th", 1 / (double)1024);
        public static readonly Duration D512Th = new Duration("512th", 1 / (double)512);
        public static readonly Duration D256Th = new Duration("256th", 1 / (double)256);
        public static readonly Duration D128Th = new Duration("128th", 1 / (double)128);
        public static readonly Duration D64Th  = new Duration("64th", 1 / (double)64);
        public static readonly Duration D32Nd  = new Duration("32nd", 1 / (double)32);
        public static readonly Duration D16Th  = new Duration("16th", 1 / (double) 16);
        public static readonly Duration DEighth = new Duration("eighth", 1 / (double) 8);
        public static readonly Duration DQuarter = new Duration("quarter", 1 / (double) 4);
        public static readonly Duration DHalf = new Duration("half", 0.5);
        public static readonly Duration DWhole = new Duration("whole", 1);
        public static readonly Duration DBreve = new Duration("breve", 2);
        public static readonly Duration DLong = new Duration("long", 4);
        public static readonly Duration DMaxima = new Duration("maxima", 8);

        public string Type { get; }
        public int NumberOfDots { get; }
        public int? ActualNotes { get; }
        public int? NormalNotes { get; }
        /// <summary>
        /// Length relative to a whole note, for example 1 for whole and 0.25 for quarter, after
        /// dots and tuplet scaling are applied.
        /// </summary>
        public double RatioToFullNote { get; }

        /// <summary>
        /// Shared by every ValueOf call and keyed by type, dots and both tuplet counts; an entry is
        /// added on the first request for each key.
        /// </summary>
        private static readonly IDictionary<DurationCacheKey, Duration> DurationsCache = new Dictionary<DurationCacheKey, Duration>();

        /// <summary>
        /// Undotted templates in ascending length, searched by type name in GetTemplateByType.
        /// </summary>
        private static IEnumerable<Duration> ValuesWithoutDots
        {
            get
            {
                yield return D1024Th;
                yield return D512Th;
                yield return D256Th;
                yield return D128Th;
                yield return D64Th ;
                yield return D32Nd ;
                yield return D16Th ;
                yield return DEighth;
                yield return DQuarter;
                yield return DHalf;
                yield return DWhole;
                yield return DBreve;
                yield return DLong;
                yield return DMaxima;
            }
        }

        /// <summary>
        /// Cache key whose equality compares all four fields, with a null tuplet count equal only
        /// to null.
        /// </summary>
        private struct DurationCacheKey : IEquatable<DurationCacheKey>
        {
            public string Type { get; }
            public int NumberOfDots { get; }
            public int? ActualNotes { get; }
            public int? NormalNotes { get; }

            public DurationCacheKey(string type, int numberOfDots, int? actualNotes, int? normalNotes)
            {
                Type = type;
                NumberOfDots = numberOfDots;
                ActualNotes = actualNotes;
                NormalNotes = normalNotes;
            }

            public bool Equals(DurationCacheKey other)
            {
                return string.Equals(Type, other.Type) && NumberOfDots == other.NumberOfDots && ActualNotes == other.ActualNotes && NormalNotes == other.NormalNotes;
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                return obj is DurationCacheKey && Equals((DurationCacheKey) obj);
            }

            /// <summary>
            /// Combines the fields by multiplying by 397 and xoring; unchecked lets the products
            /// wrap instead of throwing, and a null Type contributes 0.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = (Type != null ? Type.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ NumberOfDots;
                    hashCode = (hashCode * 397) ^ ActualNotes.GetHashCode();
                    hashCode = (hashCode * 397) ^ NormalNotes.GetHashCode();
                    return hashCode;
                }
            }
        }

        /// <summary>
        /// Builds an undotted template with no dots and a 1:1 tuplet ratio, so its length is the
        /// given ratio unchanged.
        /// </summary>
        private Duration(string type, double ratioToFullNote)
        {
            Type = type;
            NumberOfDots = 0;
            ActualNotes = 1;
            NormalNotes = 1;
            RatioToFullNote = ratioToFullNote;
        }

        /// <summary>
        /// Each dot adds half of the previous addition, then the result is scaled by NormalNotes /
        /// ActualNotes when both are set, and left unscaled if either is null. Example: a quarter
        /// with two dots gives 0.25 + 0.125 + 0.0625 = 0.4375; an eighth with ActualNotes 3 and
        /// NormalNotes 2 gives 0.125 * 2 / 3 ≈ 0.0833.
        /// </summary>
        private Duration(Duration template, int numberOfDots, int? actualNotes, int? normalNotes)
        {
            Type = template.Type;
            NumberOfDots = numberOfDots;
            ActualNotes = actualNotes;
            NormalNotes = normalNotes;

            var calculatedRatioToFullNote = template.RatioToFullNote;
            var durationToAdd = calculatedRatioToFullNote;
            for (var i = numberOfDots; i > 0; i--)
            {
                durationToAdd /= 2d;
                calculatedRatioToFullNote += durationToAdd;
            }

            if (ActualNotes != null)
            {
                if (NormalNotes != null)
                {
                    calculatedRatioToFullNote = calculatedRatioToFullNote * NormalNotes.Value / ActualNotes.Value;
                }
            }

            RatioToFullNote = calculatedRatioToFullNote;

        }

        /// <summary>
        /// Returns 0 only for the same instance; otherwise it returns -1 when this length is
        /// shorter and 1 when it is longer or equal, so distinct instances of equal length compare
        /// as 1.
        /// </summary>
        public int CompareTo(Duration other)
        {
            if (this == other)
            {
                return 0;
            }
            return RatioToFullNote < other.RatioToFullNote ? -1 : 1;
        }

        /// <summary>
        /// Returns the cached instance for these parameters if there is one; otherwise builds one
        /// from the undotted template and caches it. The static templates are not in the cache, so
        /// ValueOf("quarter", 0, 1, 1) yields an instance separate from DQuarter.
        /// </summary>
        public static Duration ValueOf(string type, int numberOfDots, int? actualNotes, int? normalNotes)
        {
            var duration = GetCachedDuration(type, numberOfDots, actualNotes, normalNotes);
            if (duration == null)
            {
                duration = new Duration(GetTemplateByType(type), numberOfDots, actualNotes, normalNotes);
                AddToCache(duration);
            }

            return duration;
        }

        /// <summary>
        /// The type must match a template name exactly, including case; an unknown name makes First
        /// throw InvalidOperationException.
        /// </summary>
        private static Duration GetTemplateByType(string type)
        {
            return ValuesWithoutDots.First(d => d.Type.Equals(type));
        }

        private static void AddToCache(Duration duration)
        {
            var cacheKey = new DurationCacheKey(duration.Type, duration.NumberOfDots, duration.ActualNotes, duration.NormalNotes);
            DurationsCache[cacheKey] = duration;
        }
        private static Duration GetCachedDuration(string type, int numberOfDots, int? actualNotes, int? normalNotes)
        {
            var cacheKey = new DurationCacheKey(type, numberOfDots, actualNotes, normalNotes);
            return DurationsCache.TryGetValue(cacheKey, out var value) ? value : null;
        }

        /// <summary>
        /// Example: a dotted quarter prints as "quarter (1 dots)"; tuplet counts are not shown.
        /// </summary>
        public override string ToString()
        {
            return $"{Type} ({NumberOfDots} dots)";
        }

    }
}
