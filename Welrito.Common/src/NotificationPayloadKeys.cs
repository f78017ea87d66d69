/*
 * Holds the key names for a remote media URL in a notification payload: one shared key plus one
 * per platform.
 */
namespace Welrito.Common
{
    public static class NotificationPayloadKeys
    {
        public const string TaltatraRemoteMediaUrl = "taltatra-remote-media-url";
        public const string TaltatraRemoteMediaUrlIos = "taltatra-remote-media-url-ios";

        public const string TaltatraRemoteMediaUrlAndroid = "taltatra-remote-media-url-android";

        public static readonly string[] TaltatraRemoteMediaKeys =
            new[] { TaltatraRemoteMediaUrl, TaltatraRemoteMediaUrlIos, TaltatraRemoteMediaUrlAndroid };

        /// <summary>
        /// Each platform list holds the shared key and that platform's own key.
        /// TaltatraRemoteMediaKeys holds all three.
        /// </summary>
        public static readonly string[] TaltatraRemoteMediaIOsKeys =
            new[] { TaltatraRemoteMediaUrl, TaltatraRemoteMediaUrlIos };

        public static readonly string[] TaltatraRemoteMediaAndroidKeys =
            new[] { TaltatraRemoteMediaUrl, TaltatraRemoteMediaUrlAndroid };
    }
}
