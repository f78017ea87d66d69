/*
 * Reuses all of ProfileViewModel's behaviour unchanged and differs from it only in what the
 * constructor does: it hands every injected service straight through to the base class and then
 * turns off the tab-page flag. Because it adds no members of its own, any change to how the
 * profile screen loads or shows data belongs in the base class.
 */
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.ViewModels._Helper.UserStatsFetcher;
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

        /// <summary>
        /// Arguments go to the base constructor in the same order they arrive, so any change to the
        /// base signature must be copied here. This takes the ICurrentInstrumentHelper interface,
        /// not the concrete helper the Challenges screen needs.
        /// </summary>
        public ProfilePageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IPubSubEventManager pubSubEventManager,
            INowProvider nowProvider,
            ISubscriptionsStateManager subscriptionsStateManager,
            IUserStatsFetcher userStatsFetcher,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, webRequestManager, currentInstrumentHelper, mobileStorageFactory, pubSubEventManager, nowProvider, subscriptionsStateManager, userStatsFetcher, mainThreadService, environmentProvider)
        {
            // Marks this screen as opened outside the tab page; the shared base class uses this
            // flag.
            IsChildOfTabPage = false;
        }
    }
}
