/*
 * Backs a popup that confirms skipping the special offer. Its Skip command closes the popup with
 * GoBackAfterPopupClosedNavigationParam set to true.
 * OptInFreeTrialSubscriptionPageViewModel.OnNavigatedTo reads that flag on the page it returns to
 * and continues onboarding from there.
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

namespace Welrito.Mobile.ViewModels.Onboarding.SpecialOffer
{
    public class ConfirmationSkipSpecialOfferPopupPageViewModel : PrismPopupViewModelBase
    {
        public ConfirmationSkipSpecialOfferPopupPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider)
            : base(
                navigationService,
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
    
        private ICommand _skipCommand;
        /// <summary>
        /// Created lazily on first access and then reused. The name that GetCommandName builds for
        /// it goes to BusinessAwareDelegateCommand.
        /// </summary>
        public ICommand SkipCommand => this._skipCommand ??= 
            new BusinessAwareDelegateCommand(
                this,
                this.GetCommandName(nameof(this.SkipCommand)),
                () =>
                {
                    // The parameter key must match the string
                    // OptInFreeTrialSubscriptionPageViewModel.OnNavigatedTo looks up; any other
                    // key would make the skip only close the popup.
                    var parameters = new NavigationParameters
                    {
                        { "GoBackAfterPopupClosedNavigationParam", true}
                    };
                    return this.GoBackAsync(parameters);
                });
    }
}
