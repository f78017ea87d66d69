using System.Collections.Generic;

namespace Welrito.Mobile.Helper
{
    public static class StringUtil
    {
        /// <summary>
        /// Joins the values with the separator, e.g. "Books,AnotherApp"; no values give "".
        /// </summary>
        public static string JoinString(IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
