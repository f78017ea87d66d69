/*
 * Forwards every IMobileStorage call to an inner store after rewriting the key as the prefix, a
 * hyphen and the original key; values are left untouched. Parsing, serialization, defaults and
 * error handling all come from the inner store, so a prefixed view behaves the same but reads and
 * writes only prefixed keys. The factory wraps the shared store with the device id as prefix.
 */
using System;
using System.Collections.Generic;

namespace Welrito.Mobile.MobileStorage
{
    public class PrefixedMobileStorage : IMobileStorage
    {
        private readonly IMobileStorage _mobileStorage;
        private readonly string _prefix;

        /// <summary>
        /// The prefix is used as given; an empty prefix still yields keys that start with a hyphen.
        /// </summary>
        public PrefixedMobileStorage(IMobileStorage mobileStorage, string prefix)
        {
            _prefix = prefix;
            _mobileStorage = mobileStorage;
        }

        public bool TryGetBool(string key, out bool value)
        {
            // A false result and the default value come from the inner store's parsing of the
            // prefixed key.
            return _mobileStorage.TryGetBool(PrefixKey(key), out value);
        }

        public void SetString(string key, string value)
        {
            _mobileStorage.SetString(PrefixKey(key), value);
        }

        public void Set<T>(string key, T value) where T : class
        {
            // Serialization happens in the inner store, under the prefixed key.
            _mobileStorage.Set(PrefixKey(key), value);
        }

        public bool TryGet<T>(string key, out T value) where T : class
        {
            return _mobileStorage.TryGet(PrefixKey(key), out value);
        }

        public void SetBool(string key, bool value)
        {
            _mobileStorage.SetBool(PrefixKey(key), value);
        }

        public bool? GetBool(string key)
        {
            return _mobileStorage.GetBool(PrefixKey(key));
        }

        public string GetString(string key)
        {
            // Returns the inner store's null for a missing or unreadable prefixed key.
            return _mobileStorage.GetString(PrefixKey(key));
        }

        public bool TryGetString(string key, out string value)
        {
            return _mobileStorage.TryGetString(PrefixKey(key), out value);
        }

        public void SetInt(string key, int value)
        {
            _mobileStorage.SetInt(PrefixKey(key), value);
        }

        public int? GetInt(string key)
        {
            return _mobileStorage.GetInt(PrefixKey(key));
        }

        public bool TryGetInt(string key, out int value)
        {
            return _mobileStorage.TryGetInt(PrefixKey(key), out value);
        }

        public void SetEnum<TEnum>(string key, TEnum value) where TEnum : struct, Enum
        {
            _mobileStorage.SetEnum(PrefixKey(key), value);
        }

        public TEnum? GetEnum<TEnum>(string key) where TEnum : struct, Enum
        {
            return _mobileStorage.GetEnum<TEnum>(PrefixKey(key));
        }

        public bool TryGetEnum<TEnum>(string key, out TEnum value) where TEnum : struct, Enum
        {
            // The inner store keeps enums as numbers under the prefixed key.
            return _mobileStorage.TryGetEnum(PrefixKey(key), out value);
        }

        public void SetFloat(string key, float value)
        {
            _mobileStorage.SetFloat(PrefixKey(key), value);
        }

        public float? GetFloat(string key)
        {
            return _mobileStorage.GetFloat(PrefixKey(key));
        }

        public bool TryGetFloat(string key, out float value)
        {
            return _mobileStorage.TryGetFloat(PrefixKey(key), out value);
        }

        public void SetDouble(string key, double value)
        {
            _mobileStorage.SetDouble(PrefixKey(key), value);
        }

        public double? GetDouble(string key)
        {
            return _mobileStorage.GetDouble(PrefixKey(key));
        }

        public bool TryGetDouble(string key, out double value)
        {
            return _mobileStorage.TryGetDouble(PrefixKey(key), out value);
        }

        public void SetDateTime(string key, DateTime value)
        {
            _mobileStorage.SetDateTime(PrefixKey(key), value);
        }

        public DateTime? GetDateTime(string key)
        {
            return _mobileStorage.GetDateTime(PrefixKey(key));
        }

        public bool TryGetDateTime(string key, out DateTime value)
        {
            return _mobileStorage.TryGetDateTime(PrefixKey(key), out value);
        }

        public T? Get<T>(string key) where T : class
        {
            return _mobileStorage.Get<T>(PrefixKey(key));
        }

        public List<T> AddToList<T>(string key, T value)
        {
            // The whole list lives under one prefixed key, and the inner store rewrites it on each
            // add.
            return _mobileStorage.AddToList(PrefixKey(key), value);
        }

        public List<T> GetList<T>(string key)
        {
            // An empty list comes back when the prefixed key holds no readable list.
            return _mobileStorage.GetList<T>(PrefixKey(key));
        }

        public void Remove(string key)
        {
            // Removes only the prefixed key; an unprefixed entry with the same name is left alone.
            _mobileStorage.Remove(PrefixKey(key));
        }

        public bool ContainsKey(string key)
        {
            return _mobileStorage.ContainsKey(PrefixKey(key));
        }

        /// <summary>
        /// Example: prefix "abc" and key "theme" give "abc-theme".
        /// </summary>
        private string PrefixKey(string key)
        {
            return _prefix + "-" + key;
        }
    }
}
