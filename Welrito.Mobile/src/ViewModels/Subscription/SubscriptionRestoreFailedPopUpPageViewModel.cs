/*
 * Shows a popup after a restore that reported no success. Its only command closes the popup
 * through the default go-back and passes no parameters. Because
 * GoBackAfterPopupClosedNavigationParam is never sent, the subscription page underneath stays open
 * and the user can try another action.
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
    public class SubscriptionRestoreFailedPopUpPageViewModel : PrismPopupViewModelBase
    {
        private ICommand _confirmCommand;

        public SubscriptionRestoreFailedPopUpPageViewModel(INavigationService navigationService,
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
        /// The command is created once on first access and cached. Going back without parameters
        /// means OnNavigatedTo on the subscription page finds no go-back flag.
        /// </summary>
        public ICommand ConfirmCommand => _confirmCommand ??=
            new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ConfirmCommand)),
                () => DefaultGoBackAsync());
    }
}
