/*
 * String keys for notification properties: a navigation path, minimum and maximum app versions, an
 * app-store flag.
 */
namespace Welrito.Common
{
    public static class NotificationProperties
    {
        public const string NavigationPath = "navigation-path";
        public const string MinAppVersion = "min-app-version";
        public const string MaxAppVersion = "max-app-version";
        public const string OpenAppStore = "open-app-store";

        /// <summary>
        /// A separate key naming the newest app version.
        /// </summary>
        public const string LatestAppVersion = "latest-app-version";
    }
}
