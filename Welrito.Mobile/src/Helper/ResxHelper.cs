using Welrito.Mobile.Resources;

namespace Welrito.Mobile.Helper
{
    /// <summary>
    /// Looks up the text of a key in AppResources for the current culture.
    /// </summary>
    public static class ResxHelper
    {
        /// <summary>
        /// A key without a text is returned as is.
        /// </summary>
        public static string Localize(this string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key;
        }

        /// <summary>
        /// The text with its {0}, {1}... placeholders filled in.
        /// </summary>
        public static string Localize(string key, params object[] arguments)
        {
            return string.Format(AppResources.Culture ?? System.Globalization.CultureInfo.CurrentCulture, Localize(key), arguments);
        }
    }
}
