// Stands in for Prism.Common.IParameters (Prism 7.2): keyed values, one key may repeat.
using System.Collections.Generic;

namespace Prism.Common
{
    public interface IParameters : IEnumerable<KeyValuePair<string, object>>
    {
        IEnumerable<string> Keys { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        /// <summary>
        /// The first value under the key, converted to T (strings from a query string are parsed);
        /// false when the key is missing or the value doesn't convert.
        /// </summary>
        bool TryGetValue<T>(string key, out T value);

        /// <summary>Every value under the key that converts to T, in the order added.</summary>
        IEnumerable<T> GetValues<T>(string key);
    }
}
