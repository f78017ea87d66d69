/*
 * Supplies the subscription view model for a page shown on its own. Every dependency goes
 * unchanged to SubscriptionViewModel, which holds the subscription logic, and the only added step
 * sets the tab-page flag to false after the base constructor runs. How the base class uses that
 * flag decides how this page differs from the tab-hosted one.
 */
using Prism.Services;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Prism.Navigation;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;

namespace Welrito.Mobile.ViewModels.Subscription
{
    /// <summary>
    /// Standalone subscription page, as opposed to the subscription screen hosted inside the tab
    /// page.
    /// </summary>
    public class SubscriptionPageViewModel : SubscriptionViewModel
    {
        /// <summary>
        /// Takes the same thirteen services as the base constructor and forwards them in the same
        /// order, so a change to the base parameters needs the same change here. The flag is set
        /// only after the base constructor finishes, so base code that reads it during construction
        /// sees its earlier value, not false.
        /// </summary>
        public SubscriptionPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            INowProvider nowProvider,
            IMobileStorageFactory mobileStorageFactory,
            ISubscriptionsStateManager subscriptionsStateManager,
            IPurchaseManager purchaseManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider,
            ISpecialOfferFetcher specialOfferFetcher)
            : base(
                  navigationService,
                  pageDialogService,
                  deviceService,
                  behaviorTracker,
                  authManager,
                  nowProvider,
                  mobileStorageFactory,
                  subscriptionsStateManager,
                  purchaseManager,
                  currentInstrumentHelper,
                  mainThreadService,
                  environmentProvider,
                  specialOfferFetcher)
        {
            // Marks this page as standalone, not a child of the tab page, for the base class's
            // behaviour.
            IsChildOfTabPage = false;
        }
    }
}
