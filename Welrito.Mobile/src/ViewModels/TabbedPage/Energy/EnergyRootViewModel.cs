/*
 * Hosts the energy tab by owning one EnergyOverviewViewModel built from the same services and
 * tying its loading to tab activation: when the tab becomes active it loads energy info, and when
 * it becomes inactive it stops the countdown through Destroy.
 */
using System;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Purchases.Api;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.BehaviorTracking;

namespace Welrito.Mobile.ViewModels.TabbedPage.Energy
{
    public class EnergyRootViewModel : PrismTabViewModelBase, IDestructible
    {
        private EnergyOverviewViewModel _energyOverviewBindingContext;

        public EnergyOverviewViewModel EnergyOverviewBindingContext
        {
            get => _energyOverviewBindingContext;
            set => SetProperty(ref _energyOverviewBindingContext, value);
        }

        public EnergyRootViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager, IAuthManager authManager, IPurchaseManager purchaseManager)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker)
        {
            EnergyOverviewBindingContext = new EnergyOverviewViewModel(navigationService, pageDialogService, deviceService, behaviorTracker, webRequestManager, authManager, purchaseManager);
        }

        public void Destroy()
        {
            EnergyOverviewBindingContext.Destroy();
        }

        /// <summary>
        /// Each activation reloads, and LoadEnergyInfo creates a fresh timer, so the final Stop on
        /// deactivation does not block the next countdown; async void means exceptions from the
        /// load are not returned to the caller.
        /// </summary>
        protected override async void OnIsActiveChanged(object sender, EventArgs args)
        {
            if (IsActive)
            {
                await EnergyOverviewBindingContext.LoadEnergyInfo(false);
            }
            else
            {
                Destroy();
            }
        }
    }
}
