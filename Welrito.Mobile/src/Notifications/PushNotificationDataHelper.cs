using System.Collections.Generic;
using System.Linq;
using Welrito.Common;
using Xamarin.Forms;

namespace Welrito.Mobile.Notifications
{
    /// <summary>
    /// A push is sent with the remote media url under a key per platform (NotificationPayloadKeys).
    /// ConvertBack turns the received data back into the shared form: the url under the shared
    /// key (this platform's key wins over the shared one) and no platform keys.
    /// </summary>
    public static class PushNotificationDataHelper
    {
        public static IDictionary<string, string> ConvertBack(IDictionary<string, string> data)
        {
            var converted = data
                .Where(entry => !NotificationPayloadKeys.TaltatraRemoteMediaKeys.Contains(entry.Key))
                .ToDictionary(entry => entry.Key, entry => entry.Value);
            var platformKeys = Device.RuntimePlatform == Device.iOS
                ? NotificationPayloadKeys.TaltatraRemoteMediaIOsKeys
                : NotificationPayloadKeys.TaltatraRemoteMediaAndroidKeys;
            foreach (var key in platformKeys)
            {
                if (data.TryGetValue(key, out var url) && !string.IsNullOrEmpty(url))
                {
                    converted[NotificationPayloadKeys.TaltatraRemoteMediaUrl] = url;
                }
            }

            return converted;
        }
    }
}
