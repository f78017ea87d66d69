/*
 * Records, once per device, that the push registration is tagged with an instrument group. The set
 * of group names already added lives in local storage, and a name already in it ends the call at
 * once. Otherwise the registration id is read from secure storage under "ApnRegistrationId". If
 * that id is absent, the push notification manager's RefreshRegistrationAsync is asked for one.
 * With an id in hand, the authenticated service adds the group to the notification hub, and only
 * then is the grown set written back.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PushNotifications;
using Welrito.Mobile.RestClient.Extensions;

namespace Welrito.Mobile.PushNotificationTagManagement
{
    public class PushNotificationTagManager : IPushNotificationTagManager
    {
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IAuthManager _authManager;
        private readonly IPushNotificationManager _pushNotificationManager;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public PushNotificationTagManager(IMobileStorageFactory mobileStorageFactory, IAuthManager authManager, IPushNotificationManager pushNotificationManager)
        {
            _mobileStorageFactory = mobileStorageFactory;
            _authManager = authManager;
            _pushNotificationManager = pushNotificationManager;
        }

        public async Task AddInstrumentGroupTagAsync(string instrumentGroupInternalName)
        {
            var storage = _mobileStorageFactory.LocalStorage;
            var secureStorage = _mobileStorageFactory.LocalSecureStorage;

            // A missing stored set is treated as empty, so the first call starts a fresh set.
            var addedInstrumentGroups = storage.Get<HashSet<string>>("added-instrument-group-tags")  ?? new HashSet<string>();
            // HashSet.Add returns false for a duplicate, so a group that is already tagged costs
            // no network call.
            if (!addedInstrumentGroups.Add(instrumentGroupInternalName))
            {
                return;
            }

            var registrationId = await secureStorage.GetStringAsync("ApnRegistrationId").ConfigureAwait(false);
            if (registrationId is null)
            {
                Logger.Warn(new NoPersistedRegistrationIdFoundException("no persisted registration id found, trying to gather it again"), "no persisted registration id found, trying to gather it again");
                // Any exception from the refresh is logged and swallowed, so registrationId stays
                // null and the check below ends the method.
                try
                {
                    registrationId = await _pushNotificationManager.RefreshRegistrationAsync(CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Failed to refresh push registration. Continuing gracefully.");
                }

                if (registrationId is null)
                {
                    Logger.Error(new NoPersistedRegistrationIdFoundException("no persisted registration id found, eventhough retry was made"), "no persisted registration id found, eventhough retry was made");
                    return;
                }
            }

            await _authManager.ExecuteServiceAsync((client) => client.AddInstrumentGroupToNotificationHubAsync(registrationId, instrumentGroupInternalName)).ConfigureAwait(false);
            // The set is stored only after the service call, so an early return above leaves the
            // name unrecorded and a later call tries again.
            storage.Set("added-instrument-group-tags", addedInstrumentGroups);
        }
    }

    class NoPersistedRegistrationIdFoundException : MessageOnlyException
    {
        public NoPersistedRegistrationIdFoundException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
