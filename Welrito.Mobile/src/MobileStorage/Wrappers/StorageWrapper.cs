/*
 * Passes each call straight to Xamarin.Essentials Preferences, the platform's plain key-value
 * settings store.
 */
using Xamarin.Essentials;

namespace Welrito.Mobile.MobileStorage.Wrappers
{
    public class StorageWrapper : IStorageWrapper
    {
        public void Set(string key, string value)
        {
            Preferences.Set(key, value);
        }

        public string? Get(string key, string? defaultValue)
        {
            // The given default is returned when the key is absent.
            return Preferences.Get(key, defaultValue);
        }

        public void Remove(string key)
        {
            Preferences.Remove(key);
        }

        public bool ContainsKey(string key)
        {
            return Preferences.ContainsKey(key);
        }
    }
}
