using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    /// <summary>
    /// Profile screen opened on its own, not as a tab.
    /// </summary>
    public class ProfilePageViewModel : ProfileViewModel
    {

        public ProfilePageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            ISubscriptionsStateManager subscriptionsStateManager,
            IEventAggregator eventAggregator) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, webRequestManager, currentInstrumentHelper, mobileStorageFactory, subscriptionsStateManager, eventAggregator)
        {
            // Marks this screen as opened outside the tab page; the shared base class uses this
            // flag.
            IsChildOfTabPage = false;
        }
    }
}
