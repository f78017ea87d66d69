/*
 * Backs a promotional page in the special offer onboarding sequence. Its one action,
 * ContinueCommand, and the overridden DefaultGoBackAsync both navigate to
 * OnboardingSpecialOfferPage, so the default back action also moves forward to the offer.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.Onboarding.SpecialOffer
{
    public class PromotionalPageViewModel : PrismViewModelBase
    {
        private ICommand _continueCommand;

        public PromotionalPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {}

        /// <summary>
        /// Continue reuses DefaultGoBackAsync rather than its own navigation, so both paths reach
        /// the same page.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand ?? (_continueCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ContinueCommand)),
            DefaultGoBackAsync));

        protected override Task DefaultGoBackAsync()
        {
            return NavigateAsync("OnboardingSpecialOfferPage");
        }
    }
}
