using System.Linq;

namespace Welrito.Mobile
{
    public static class EnumerableStringExtensions
    {
        public static string JoinString(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }

        /// <summary>
        /// The last maxLength characters, or the whole string when it is shorter.
        /// </summary>
        public static string GetLast(this string value, int maxLength)
        {
            return value.Length <= maxLength ? value : value.Substring(value.Length - maxLength);
        }
    }
}
