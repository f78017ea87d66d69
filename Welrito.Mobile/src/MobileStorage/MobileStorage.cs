/*
 * Stores typed values in a string key-value store: each value becomes a string on write and is
 * parsed back on read. Setters format floating-point numbers and dates with the invariant culture,
 * booleans as "True" or "False", enums as their integer and objects as JSON. Getters all read
 * through GetString and return null when the key is missing, unreadable or unparsable. Each TryGet
 * method wraps the matching nullable getter and returns false with the type's default value in
 * those cases.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Newtonsoft.Json;
using NLog;
using Welrito.Mobile.MobileStorage.Wrappers;

namespace Welrito.Mobile.MobileStorage
{
    public class MobileStorage : IMobileStorage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IStorageWrapper _storageWrapper;

        public MobileStorage(IStorageWrapper storageWrapper)
        {
            _storageWrapper = storageWrapper;
        }

        public bool TryGetBool(string key, [MaybeNullWhen(false)] out bool value)
        {
            var maybeValue = GetBool(key);
            value = maybeValue.GetValueOrDefault();
            return maybeValue != null;
        }

        public void SetString(string key, string value)
        {
            _storageWrapper.Set(key, value);
        }

        public void Set<T>(string key, T value)
            where T : class
        {
            // A null object is written as the JSON text "null", which Get reads back as null, so
            // TryGet then reports false.
            var stringValue = JsonConvert.SerializeObject(value);
            SetString(key, stringValue);
        }

        public bool TryGet<T>(string key, [MaybeNullWhen(false)] out T value) where T : class
        {
            value = Get<T>(key);
            return value != null;
        }

        public void SetBool(string key, bool value)
        {
            SetString(key, value.ToString());
        }

        public bool? GetBool(string key)
        {
            var stringValue = GetString(key);
            // bool.TryParse ignores case, so both "true" and "True" parse.
            return stringValue != null && bool.TryParse(stringValue, out var boolValue)
                ? boolValue
                : null;
        }

        public string? GetString(string key)
        {
            try
            {
                // A missing key returns the null default.
                return _storageWrapper.Get(key, null);
            }
            catch (Exception e)
            {
                // Read errors are logged with the key and reported as null, the same as a missing
                // key; AddToList tells the two apart with ContainsKey.
                Logger.Error(e, "Something went wrong getting value for key {0}", key);
                return null;
            }
        }

        public bool TryGetString(string key, [MaybeNullWhen(false)] out string value)
        {
            value = GetString(key);
            return value != null;
        }

        public void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public bool TryGetEnum<TEnum>(string key, out TEnum value) where TEnum: struct, Enum
        {
            var maybeValue = GetEnum<TEnum>(key);
            value = maybeValue.GetValueOrDefault();
            return maybeValue != null;
        }

        public void SetDouble(string key, double value)
        {
            // The invariant culture keeps the decimal point, so 1.5 is stored as "1.5" on every
            // device locale and parses back the same way.
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetFloat(string key, float value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public int? GetInt(string key)
        {
            var stringValue = GetString(key);
            return stringValue != null && int.TryParse(stringValue, out var intValue)
                ? intValue
                : null;
        }

        public bool TryGetInt(string key, [MaybeNullWhen(false)] out int value)
        {
            var maybeValue = GetInt(key);
            value = maybeValue.GetValueOrDefault();
            return maybeValue != null;
        }

        public double? GetDouble(string key)
        {
            var stringValue = GetString(key);
            // NumberStyles.Any also accepts thousands separators, exponents, currency symbols and
            // parentheses.
            return stringValue != null && double.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue)
                ? doubleValue
                : null;
        }

        public float? GetFloat(string key)
        {
            var stringValue = GetString(key);
            return stringValue != null && float.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var floatValue)
                ? floatValue
                : null;
        }

        public bool TryGetDouble(string key, [MaybeNullWhen(false)] out double value)
        {
            var maybeValue = GetDouble(key);
            value = maybeValue.GetValueOrDefault();
            return maybeValue != null;
        }

        public bool TryGetFloat(string key, [MaybeNullWhen(false)] out float value)
        {
            var maybeValue = GetFloat(key);
            value = maybeValue.GetValueOrDefault();
            return maybeValue != null;
        }

        public void SetEnum<TEnum>(string key, TEnum value) where TEnum : struct, Enum
        {
            // Stores the numeric value, e.g. an enum member with value 2 becomes "2";
            // Convert.ToInt32 throws OverflowException for values outside the int range.
            SetInt(key, Convert.ToInt32(value));
        }

        public TEnum? GetEnum<TEnum>(string key) where TEnum : struct, Enum
        {
            var intValue = GetInt(key);
            // Enum.ToObject accepts numbers that have no matching member, so such a stored number
            // comes back as an undefined enum value, not null.
            return intValue != null
                ? (TEnum?) Enum.ToObject(typeof(TEnum), intValue.Value)
                : null;
        }

        public void SetDateTime(string key, DateTime value)
        {
            // The invariant general format keeps only whole seconds and no Kind, so a read drops
            // any fraction of a second and returns an Unspecified DateTime.
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public DateTime? GetDateTime(string key)
        {
            var stringValue = GetString(key);
            return stringValue != null &&
                   DateTime.TryParse(stringValue, CultureInfo.InvariantCulture, DateTimeStyles.None,
                       out var dateTimeValue)
                ? dateTimeValue
                : null;
        }

        public bool TryGetDateTime(string key, [MaybeNullWhen(false)] out DateTime value)
        {
            var maybeValue = GetDateTime(key);
            value = maybeValue.GetValueOrDefault();
            return maybeValue != null;
        }

        public T? Get<T>(string key) where T : class
        {
            var jsonValue = GetString(key);
            
            // Malformed JSON is not caught here, so JsonConvert's exception reaches the caller.
            return jsonValue != null
                ? JsonConvert.DeserializeObject<T>(jsonValue)
                : null;
        }

        /// <summary>
        /// Reads, appends to and rewrites the whole list, and returns the list as written. A missing
        /// key starts a new list; a key that cannot be read keeps its stored list, nothing is
        /// written and an empty list is returned.
        /// </summary>
        public List<T> AddToList<T>(string key, T value)
        {
            var stringValue = GetString(key);
            // No value while the key exists means the read failed; returning early keeps the
            // stored list from being replaced by a one-item list.
            if (stringValue == null && ContainsKey(key))
            {
                return new List<T>();
            }

            // A stored "null" also starts a new list. Example: stored "[1,2]" plus 3 writes and
            // returns [1,2,3].
            var list = (stringValue != null ? JsonConvert.DeserializeObject<List<T>>(stringValue) : null) ?? new List<T>();
            list.Add(value);
            Set(key, list);
            return list;
        }

        public List<T> GetList<T>(string key)
        {
            // Never returns null: a missing or unreadable key gives a new empty list.
            return Get<List<T>>(key) ?? new List<T>();
        }

        public void Remove(string key)
        {
            _storageWrapper.Remove(key);
        }

        public bool ContainsKey(string key)
        {
            return _storageWrapper.ContainsKey(key);
        }
    }
}
