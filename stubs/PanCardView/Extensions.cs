// Stand-in for PanCardView.Extensions: counting and indexing a plain IEnumerable, as our pages and
// the CardsView stand-in do with ItemsSource.
using System.Collections;

namespace PanCardView.Extensions
{
    public static class CollectionExtensions
    {
        public static int Count(this IEnumerable source)
        {
            if (source == null)
            {
                return 0;
            }

            if (source is ICollection collection)
            {
                return collection.Count;
            }

            var count = 0;
            foreach (var _ in source)
            {
                count++;
            }

            return count;
        }

        public static object ElementAt(this IEnumerable source, int index)
        {
            if (source is IList list)
            {
                return list[index];
            }

            foreach (var item in source)
            {
                if (index-- == 0)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
