/*
 * String constants for app version markers, current and mandatory, and for two platform names.
 */
namespace Welrito.Common
{
    public static class AppVersioningConstants
    {
        public const string CurrentMarker = "current";
        public const string MandatoryMarker = "mandatory";

        public const string AppPlatformIOs = "ios";
        public const string AppPlatformAndroid = "android";
    }
}
