/*
 * String names of REST headers for app version, platform, download URL, instrument and group, app
 * name, language code and screen density.
 */
namespace Welrito.Common
{
    public static class RestHeaders
    {
        public const string AppVersionHeader = "taltatra-version";
        public const string AppPlatformHeader = "taltatra-platform";
        public const string AppDownloadUrl = "taltatra-appdownloadurl";
        /// <summary>
        /// These keys carry no taltatra- prefix, unlike the three above.
        /// </summary>
        public const string InstrumentHeader = "instrumentInternalName";
        public const string InstrumentGroupHeader = "instrumentGroupInternalName";
        public const string AppNameHeader = "appname";
        public const string AppIso639CodeHeader = "iso639Code";
        public const string ScreenDensity = "screenDensity";
    }
}
