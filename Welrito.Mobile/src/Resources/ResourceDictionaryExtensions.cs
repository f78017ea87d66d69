using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Resources
{
    public static class ResourceDictionaryExtensions
    {
        /// <summary>
        /// The resource under key as a T (merged dictionaries included), default(T) when missing.
        /// </summary>
        public static T GetValue<T>(this ResourceDictionary resources, string key) => resources.GetResource<T>(key);

        /// <summary>
        /// Font families are held in the resources per platform (OnPlatform of string) or as a plain
        /// string; returns the name for the running platform, or null when the key is missing.
        /// </summary>
        public static string GetPlatformFontName(this ResourceDictionary resources, string key)
        {
            var value = resources?.GetResource<object>(key);
            return value switch
            {
                OnPlatform<string> onPlatform => onPlatform,
                string name => name,
                _ => null
            };
        }
    }
}
