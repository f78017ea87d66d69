// Stands in for Prism.Common.ParametersBase (Prism 7.2): the list of keyed values behind
// NavigationParameters, read from a query string ("a=1&b=x") or added in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Prism.Common
{
    /// <summary>
    /// Prism's ParametersBase also has a Count, a string indexer and GetValue&lt;T&gt;. This one
    /// offers keyed reads only through ContainsKey, TryGetValue and GetValues.
    /// </summary>
    public abstract class ParametersBase : IParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase()
        {
        }

        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }

            foreach (var pair in query.TrimStart('?').Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }

                var separator = pair.IndexOf('=');
                var key = separator < 0 ? pair : pair.Substring(0, separator);
                var value = separator < 0 ? string.Empty : pair.Substring(separator + 1);
                Add(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
            }
        }

        public IEnumerable<string> Keys => _entries.Select(e => e.Key).Distinct();

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return _entries.Any(e => e.Key == key);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                return TryConvert(entry.Value, out value);
            }

            value = default;
            return false;
        }

        public IEnumerable<T> GetValues<T>(string key)
        {
            var values = new List<T>();
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                if (TryConvert(entry.Value, out T value))
                {
                    values.Add(value);
                }
            }

            return values;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool TryConvert<T>(object source, out T value)
        {
            value = default;
            if (source == null)
            {
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            }

            if (source is T typed)
            {
                value = typed;
                return true;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum)
                {
                    value = (T)(source is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, source));
                    return true;
                }

                if (target == typeof(Guid) && source is string guid)
                {
                    value = (T)(object)Guid.Parse(guid);
                    return true;
                }

                if (source is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    value = (T)Convert.ChangeType(source, target, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
                value = default;
            }

            return false;
        }
    }
}
