/*
 * Constant key names for an APN registration id and an APN platform token.
 */
namespace Welrito.Mobile
{
    public static class AzurePushNotificationConstants
    {
        public const string ApnRegistrationId = "ApnRegistrationId";
        public const string ApnPlatformToken = "ApnPlatformToken";
    }
}
