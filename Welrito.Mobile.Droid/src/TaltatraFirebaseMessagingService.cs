/*
 * Handles Firebase Cloud Messaging callbacks. OnNewToken waits until secure storage is
 * initialised, saves the new token, registers it with the Azure notification hub together with the
 * device id and any stored registration id, and saves the registration id the hub returns.
 * OnMessageReceived converts the message data and queues it as a push payload tagged with
 * MainActivity's visibility flag at the moment it arrives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Azure;
using Firebase.Messaging;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.RestClient.Extensions;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class TaltatraFirebaseMessagingService : FirebaseMessagingService
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public override void OnNewToken(string token)
        {
            MobileStorageFactory.ExecuteOnLocalSecureStorageStorageAfterInitialization(async (mobileStorageFactory) =>
            {
                try
                {
                    var authManager = App.ResolvePrismService<IAuthManager>();
                    // If no IAuthManager can be resolved, the method returns before the token is
                    // saved or registered.
                    if (authManager is null)
                    {
                        return;
                    }
                    await mobileStorageFactory.LocalSecureStorage.SetStringAsync("ApnPlatformToken", token)
                        .ConfigureAwait(false);

                    // The registration id saved by an earlier successful call, if any, is sent
                    // along with the new token.
                    var notificationHubRegistrationId = await mobileStorageFactory.LocalSecureStorage
                        .GetStringAsync("ApnRegistrationId")
                        .ConfigureAwait(false);
                    var response = await authManager.ExecuteUsingUnauthenticatedHttpClient(client =>
                            client.RegisterForAzureNotificationHubAsync(mobileStorageFactory.DeviceId, token,
                                notificationHubRegistrationId))
                        .ConfigureAwait(false);
                    if (response.IsSuccessStatusCode())
                    {
                        // Converts the response implicitly. A response without a registration id
                        // leaves the stored one unchanged.
                        PushRegistrationInfo pushRegistration = response;
                        if (pushRegistration?.RegistrationId != null)
                        {
                            await mobileStorageFactory.LocalSecureStorage.SetStringAsync("ApnRegistrationId",
                                pushRegistration.RegistrationId).ConfigureAwait(false);
                        }
                    }
                    else if (response.GetRawResponse().Status == 504)
                    {
                        Logger.Warn(
                            "communication with azure notification hub failed, ignoring");
                    }
                    else
                    {
                        throw new RequestFailedException(response.GetRawResponse());
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Error registering device for push token: {0}", token);
                }
            });
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            // Read when the message is received, not when the payload is processed later.
            var isApplicationVisible = MainActivity.IsApplicationVisible;
            // A message without data is treated as an empty dictionary, so ConvertBack always gets
            // a dictionary.
            var messageData = message.Data ?? new Dictionary<string, string>();

            messageData = PushNotificationDataHelper.ConvertBack(messageData);

            NotificationPayloadManager.AddPayload(
                new NotificationPayload(NotificationSource.Push, messageData, isApplicationVisible,
                    NotificationConfidence.Sure));
        }
    }
}
