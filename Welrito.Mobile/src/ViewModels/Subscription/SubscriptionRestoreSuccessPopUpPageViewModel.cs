/*
 * Shows a popup after a successful restore. Confirming closes it and sends
 * GoBackAfterPopupClosedNavigationParam set to true back to the page underneath.
 * SimpleSubscriptionPageViewModel reads that flag in OnNavigatedTo and goes back too, so one tap
 * leaves the popup and the subscription page.
 */
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Subscription
{
    public class SubscriptionRestoreSuccessPopUpPageViewModel : PrismPopupViewModelBase
    {
        private ICommand _confirmCommand;

        public SubscriptionRestoreSuccessPopUpPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider)
            : base(navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
        }

        /// <summary>
        /// The command is created once on first access and cached in _confirmCommand.
        /// </summary>
        public ICommand ConfirmCommand => _confirmCommand ??=
            new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ConfirmCommand)),
                () =>
                {
                    // The key is taken from SimpleSubscriptionPageViewModel's constant, so it
                    // always matches what that page's OnNavigatedTo reads. The value must be true
                    // for the page to close.
                    return GoBackAsync(new NavigationParameters
                    {
                        {SimpleSubscriptionPageViewModel.GoBackAfterPopupClosedNavigationParam, true}
                    });
                });
    }
}
