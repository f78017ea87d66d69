/*
 * Asks the user for push notification permission when the popup's confirm action runs, records the
 * outcome for behavior tracking, then closes the popup. The confirm command awaits the whole
 * permission flow before navigating back with a flag parameter. The push manager is the only
 * dependency this class keeps; the rest go to the base class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;


using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Enums;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PushNotifications;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using NLog;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class SubscriptionSuccessPopUpPageViewModel : PrismPopupViewModelBase
    {
        private readonly IPushNotificationManager _pushNotificationManager;
        public SubscriptionSuccessPopUpPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IPushNotificationManager pushNotificationManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService,
                  pageDialogService,
                  deviceService,
                  behaviorTracker,
                  authManager,
                  mobileStorageFactory,
                  mainThreadService,
                  LogManager.GetCurrentClassLogger(),
                  environmentProvider)
        {
            _pushNotificationManager = pushNotificationManager;
        }

        private ICommand _confirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                // Built on first access and cached, so later reads return the same command. This
                // await has no ConfigureAwait, so navigation resumes on the captured context even
                // though the permission flow does not.
                return _confirmCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ConfirmCommand)), async () => {
                    await RequestPushAsync();
                    NavigationParameters p = new NavigationParameters();
                    // Navigation runs after the permission flow finishes, whatever its result,
                    // including the early return on a null manager.
                    p.Add("GoBackAfterPopupClosedNavigationParam", true);
                    await GoBackAsync(p);
                });
            }
        }

        private async Task RequestPushAsync()
        {
            // With no manager, an error is logged and nothing is tracked, but the popup still
            // closes.
            if (_pushNotificationManager == null)
            {
                Logger.Error(new Exception("Push notification manager should not be null"), "Push notification manager should not be null");
                return;
            }

            // ConfigureAwait(false) lets the tracking calls below run off the original context.
            var p = await _pushNotificationManager.RequestAndRegisterAsync(false)
                .ConfigureAwait(false);

            Track(new Dictionary<string, object>()
            {
                { "permissionGranted", p }
            });

            // Status is read again after the request so the user property holds the state the
            // platform now reports, not just the request's return value.
            var newPermissionStatus = await _pushNotificationManager.GetPermissionStatusAsync()
                .ConfigureAwait(false);

            BehaviorTracker.SetUserProperty("NotificationStatus", newPermissionStatus.ToString());
        }
    }
}
