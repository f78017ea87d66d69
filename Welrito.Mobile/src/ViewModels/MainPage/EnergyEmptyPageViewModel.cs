/*
 * Builds a nested energy overview view model from the services it receives, exposes it as a
 * bindable property for the page, and sets a localized title. Each time navigation to the page
 * begins, it asks that nested view model to load energy information.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Purchases.Api;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.TabbedPage.Energy;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.MainPage
{
	public class EnergyEmptyPageViewModel : PrismViewModelBase, INavigatingAware
    {
        private EnergyOverviewViewModel _energyOverviewBindingContext;

		public EnergyOverviewViewModel EnergyOverviewBindingContext
        {
			get { return _energyOverviewBindingContext; }
			set { SetProperty(ref _energyOverviewBindingContext, value); }
        }

        public EnergyEmptyPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager,
            IAuthManager authManager,
			IPurchaseManager purchaseManager) : base(navigationService, pageDialogService, deviceService, behaviorTracker)
        {
            // The nested view model gets the same navigation, dialog, device and tracking services
            // as this page, so its navigation and dialogs go through the same services.
            EnergyOverviewBindingContext = new EnergyOverviewViewModel(navigationService, pageDialogService, deviceService, behaviorTracker, webRequestManager, authManager, purchaseManager);
			Title = Helper.ResxHelper.Localize("EnergyOverPageTitle");
        }

        /// <summary>
        /// The async void signature means navigation cannot await the load, so the page may appear
        /// before the energy data arrives.
        /// </summary>
        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            await EnergyOverviewBindingContext.LoadEnergyInfo(false);
        }
    }
}
