/*
 * Keeps this device registered with the Azure notification hub and stores the hub's registration
 * id in secure storage under "ApnRegistrationId". Platform subclasses supply the permission
 * request, the status query and RequestAndRegisterAsync. RefreshRegistrationAsync returns the
 * stored id, or else turns a stored platform token into a new id through
 * UpdateRegistrationIdAsync. That call sends the device id, the token, the previous id, the trial
 * tag and the UTC offset over an unauthenticated client. CreateDeviceWithoutUserAsync announces
 * the device to the backend once, guarded by a flag in local storage.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using NLog;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Enums;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Extensions;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.PushNotifications
{
    public abstract class PushNotificationManagerBase : IPushNotificationManager
    {
        /// <summary>
        /// This tag is sent with every hub registration made by UpdateRegistrationIdAsync.
        /// </summary>
        public const string TrialEndSplitTestTag = "trialendtest";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This is a local storage key whose presence means the device record without a user was
        /// already created.
        /// </summary>
        public static readonly string IsDeviceCreatedWithoutUserStorageKey = "AuthManagerBase.IsDeviceCreatedWithoutUserStorageKey";

        protected readonly IAuthManager AuthManager;
        protected readonly IMobileStorageFactory MobileStorageFactory;
        protected readonly IUtcOffsetProvider UtcOffsetProvider;
        protected readonly IMainThreadService MainThreadService;

        public abstract Task<bool> RequestAndRegisterAsync(bool registerProvisionally);
        public abstract Task<PushNotificationStatus> GetPermissionStatusAsync(CancellationToken cancellationToken = default);
        protected abstract Task RequestPlatformPermissionAsync();

        public PushNotificationManagerBase(IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IUtcOffsetProvider utcOffsetProvider, IMainThreadService mainThreadService)
        {
            AuthManager = authManager;
            MobileStorageFactory = mobileStorageFactory;
            UtcOffsetProvider = utcOffsetProvider;
            MainThreadService = mainThreadService;
        }

        public async Task<string?> UpdateRegistrationIdAsync(string deviceTokenStr, CancellationToken cancellationToken)
        {
            // The previous id goes out with the request, and it is also the value returned when
            // the hub times out.
            var registrationId = await MobileStorageFactory.LocalSecureStorage.GetStringAsync("ApnRegistrationId", cancellationToken);
            var res = await AuthManager.ExecuteUsingUnauthenticatedHttpClient(client => client.RegisterForAzureNotificationHubAsync(MobileStorageFactory.DeviceId, deviceTokenStr, registrationId, TrialEndSplitTestTag, utcOffsetInHours: UtcOffsetProvider.GetUtcOffsetInHours(), cancellationToken));
            // There are three outcomes. A success stores any new id. A 504 Gateway Timeout is
            // logged and the previous id, which may be null, is returned. Any other status throws
            // a RequestFailedException built from the raw response.
            if (res.IsSuccessStatusCode())
            {
                var result = (PushRegistrationInfo?)res;
                // A success that carries no id leaves the previously stored id untouched.
                if (result?.RegistrationId != null)
                {
                    registrationId = result.RegistrationId;
                    await MobileStorageFactory.LocalSecureStorage.SetStringAsync("ApnRegistrationId", registrationId, cancellationToken);
                }
            }
            else if (((NullableResponse<PushRegistrationInfo>)res).GetRawResponse().Status == (int)System.Net.HttpStatusCode.GatewayTimeout)
            {
                Logger.Warn("communication with azure notification hub failed, ignoring");
            }
            else
            {
                throw new RequestFailedException(((NullableResponse<PushRegistrationInfo>)res).GetRawResponse());
            }

            return registrationId;
        }

        protected async Task CreateDeviceWithoutUserAsync()
        {
            var storage = MobileStorageFactory.LocalStorage;
            // This is a once-only guard, because the flag is written only after the backend call
            // succeeds.
            if (storage.ContainsKey(IsDeviceCreatedWithoutUserStorageKey))
            {
                return;
            }

            try
            {
                var deviceId = MobileStorageFactory.DeviceId;
                await AuthManager.ExecuteUsingUnauthenticatedHttpClient(client => client.CreateDeviceWithoutUserAsync(deviceId, CultureInfo.CurrentCulture.TwoLetterISOLanguageName)).ConfigureAwait(false);
                storage.SetBool(IsDeviceCreatedWithoutUserStorageKey, true);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, and since no flag is written, the next call
                // retries.
                Logger.Error(ex, "Something unexpected went wrong creating device without user");
            }
        }

        public Task<string?> RefreshRegistrationAsync(CancellationToken cancellationToken)
        {
            // The whole lookup, including any permission prompt, runs through MainThreadService's
            // InvokeOnMainThreadAsync.
            return MainThreadService.InvokeOnMainThreadAsync(async () =>
            {
                var registrationId = await MobileStorageFactory.LocalSecureStorage.GetStringAsync("ApnRegistrationId", cancellationToken);
                // A non-blank stored id is returned as is, with no network call.
                if (!string.IsNullOrWhiteSpace(registrationId))
                {
                    return registrationId;
                }

                var deviceToken = await MobileStorageFactory.LocalSecureStorage.GetStringAsync("ApnPlatformToken", cancellationToken);
                // Without a platform token no registration is made. Permission is requested only
                // when the status is Unknown or Provisional, and null is returned either way.
                if (string.IsNullOrWhiteSpace(deviceToken))
                {
                    var status = await GetPermissionStatusAsync(cancellationToken);
                    if (status == PushNotificationStatus.Unknown || status == PushNotificationStatus.Provisional)
                    {
                        await RequestPlatformPermissionAsync();
                    }

                    return null;
                }

                // When a token is present but no id is stored, the device registers with the hub
                // now, and this can throw for failures other than a timeout.
                return await UpdateRegistrationIdAsync(deviceToken, cancellationToken);
            });
        }
    }
}
