/*
 * Android side of push notifications: it turns incoming Firebase notification intents into
 * payloads for the shared NotificationPayloadManager, and registers the device with the backend's
 * Azure Notification Hub endpoint. Registration first creates a device without a user, then picks
 * a push token, preferring one in secure storage over Firebase, and sends it with the stored
 * registration id; an id returned in a successful reply is saved for later calls. The permission
 * methods succeed without prompting, so RequestAndRegisterAsync amounts to running registration.
 * Firebase and hub failures are logged rather than passed to the caller.
 */
using Android.Content;
using Android.Gms.Extensions;
using Android.OS;
using Android.Runtime;
using Auth0.OidcClient;
using Firebase.Messaging;
using IdentityModel;
using IdentityModel.Client;
using Java.Lang;
using NLog;
using Welrito.Mobile.Enums;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.PushNotifications;
using Welrito.Mobile.RestClient.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Droid.Impl
{
    public class PushNotificationManagerDroid : PushNotificationManagerBase
    {
        /// <summary>
        /// An intent counts as a Firebase message when its extras hold at least one of these keys.
        /// </summary>
        private static readonly string[] FirebaseMessageIntentMarkers = { "google.message_id", "google.message" };
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        public PushNotificationManagerDroid(IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IUtcOffsetProvider utcOffsetProvider, Welrito.Mobile.CanvasComponents.IMainThreadService mainThreadService)
            : base(authManager, mobileStorageFactory, utcOffsetProvider, mainThreadService)
        {
        }

        /// <summary>
        /// Static, so it needs no instance. It returns silently on a null intent, and logs and
        /// returns when the extras are missing or carry no Firebase marker. Otherwise every extra
        /// is copied into a string map, with null values kept as null, passed through
        /// PushNotificationDataHelper.ConvertBack, and added as a non-foreground push payload.
        /// </summary>
        public static void HandleNotificationIntent(object sender, Intent intent)
        {
            if (intent == null)
            {
                return;
            }

            var senderName = sender?.GetType().FullName;
            var extras = intent?.Extras;

            if (extras == null)
            {
                Logger.Warn("got intent from {0} without extras", senderName);
                return;
            }

            var hasFirebaseMarkerSet = FirebaseMessageIntentMarkers.Any(marker => extras.ContainsKey(marker));

            if (!hasFirebaseMarkerSet)
            {
                Logger.Warn("got intent from {0} which did not contain any supported marker", senderName);
                return;
            }

            var keys = extras.KeySet();
            var initialData = keys?.ToDictionary(key => key, key => extras.Get(key)?.ToString());

            var payload = (IDictionary<string, string>)initialData;

            payload = PushNotificationDataHelper.ConvertBack(payload);

            NotificationPayloadManager.AddPayload(new NotificationPayload(NotificationSource.Push, payload, isForegroundNotification: false, NotificationConfidence.QuiteSure));

            Logger.Info("successfully processed notification intent from {0}", senderName);
        }

        public async Task StartProcessingNotificationsAsync(CancellationToken cancellationToken = default)
        {
            // Runs outside the try blocks, so an exception here reaches the caller and no token
            // lookup or registration follows.
            await CreateDeviceWithoutUserAsync().ConfigureAwait(false);

            string token = null;

            try
            {
                // A cancelled read is only logged and leaves token null, which sends the flow on
                // to Firebase; other exceptions from this read are not caught here.
                token = await MobileStorageFactory.LocalSecureStorage.GetStringAsync("ApnPlatformToken", cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                Logger.Warn(ex, "The user has cancelled the operation in initializing with token {0}", token);
            }

            if (token == null)
            {
                try
                {
                    var firebasePlatformToken = await FirebaseMessaging.Instance.GetToken();

                    // GetToken yields a Java object; it is cast to a Java string and converted,
                    // and the ?. leaves token null if the cast gives null.
                    token = firebasePlatformToken.JavaCast<Java.Lang.String>()?.ToString();
                }
                catch (System.Exception ex)
                {
                    Logger.Error(ex, "failed to get firebase push token");
                }

                if (token == null)
                {
                    Logger.Warn("no firebase push token found");
                    // With no token there is nothing to register, so the method ends after the
                    // device-without-user step.
                    return;
                }
            }

            // Empty rather than null until the stored id is read, which may then replace it with
            // null.
            string registrationId = string.Empty;

            try
            {
                registrationId = await MobileStorageFactory.LocalSecureStorage.GetStringAsync("ApnRegistrationId", cancellationToken).ConfigureAwait(false);

                // Registration uses an unauthenticated client and sends the device id, the chosen
                // token and the stored registration id.
                var registerResponseMaybe = await AuthManager.ExecuteUsingUnauthenticatedHttpClient(
                    client => client.RegisterForAzureNotificationHubAsync(MobileStorageFactory.DeviceId, token, registrationId)
                ).ConfigureAwait(false);

                if (registerResponseMaybe.IsSuccessStatusCode())
                {
                    var registerResponse = registerResponseMaybe.Value;

                    // Only a non-null id from a successful reply is saved; otherwise the earlier
                    // stored id stays in place.
                    if (registerResponse?.RegistrationId != null)
                    {
                        await MobileStorageFactory.LocalSecureStorage.SetStringAsync("ApnRegistrationId", registerResponse.RegistrationId, cancellationToken).ConfigureAwait(false);
                    }
                }
                else
                {
                    // A 504 from the hub is only logged; any other failed status is thrown and
                    // caught at once by the handler below, which logs it with the id and token.
                    if (registerResponseMaybe.GetRawResponse().Status == (int)System.Net.HttpStatusCode.GatewayTimeout)
                    {
                        Logger.Warn("communication with azure notification hub failed, ignoring");
                    }
                    else
                    {
                        throw new Azure.RequestFailedException(registerResponseMaybe.GetRawResponse());
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex, "failed to register push with registration id {0} and token {1} at api", registrationId, token);
            }
        }

        /// <summary>
        /// Android needs no runtime prompt here, so the state is always reported as on.
        /// </summary>
        public override Task<PushNotificationStatus> GetPermissionStatusAsync(CancellationToken cancellationToken = default) => Task.FromResult(PushNotificationStatus.On);

        /// <summary>
        /// No platform prompt exists on Android, so this completes at once.
        /// </summary>
        protected override Task RequestPlatformPermissionAsync() => Task.CompletedTask;

        /// <summary>
        /// No prompt is needed, so a provisional request registers like a full one.
        /// </summary>
        public override async Task<bool> RequestAndRegisterAsync(bool registerProvisionally)
        {
            // Returns true even when registration found no token or only logged a failure.
            await RequestPlatformPermissionAsync().ConfigureAwait(false);
            await StartProcessingNotificationsAsync().ConfigureAwait(false);
            return true;
        }
    }

}
