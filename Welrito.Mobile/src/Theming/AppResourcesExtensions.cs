/*
 * Finds a typed resource by key, first in the dictionary and then in its merged dictionaries in
 * order, returning the first hit or default(T) when none has the key.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Xamarin.Forms;

namespace Welrito.Mobile.Theming
{
    public static class AppResourcesExtensions
    {
        public static T GetResource<T>(this ResourceDictionary resourceDictionary, string key)
        {
            if (TryGetResource(key, resourceDictionary, out T resource))
            {
                return resource;
            }

            // Searches only one level of merged dictionaries; Any stops at the first one holding
            // the key, leaving its value in resource.
            if (resourceDictionary.MergedDictionaries.Any(mergedDictionary => TryGetResource(key, mergedDictionary, out resource)))
            {
                return resource;
            }

            return default;
        }

        [SuppressMessage("csharpsquid", "S2114: * here we need [out] instead of returning a tuple with the result and another tuple. Also the result is not being read.")]
        private static bool TryGetResource<T>(string key, ResourceDictionary resourceDictionary, out T resource)
        {
            if (resourceDictionary.TryGetValue(key, out object resourceValue))
            {
                // A stored value of another type makes this cast throw instead of counting as a
                // miss.
                resource = (T) resourceValue;
                return true;
            }

            resource = default;
            return false;
        }
    }
}
