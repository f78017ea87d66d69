/*
 * Subclass of ChallengesViewModel that passes every injected service unchanged to the base
 * constructor. Its only difference from the base is that it sets IsChildOfTabPage to false, so all
 * challenge behaviour comes from ChallengesViewModel and only that flag differs.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.DynamicLinking;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
using Welrito.Mobile.AudioPlayerLifecycle;
using Welrito.Mobile.CanvasComponents;
using Welrito.Common;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges
{
    public class ChallengesPageViewModel : ChallengesViewModel
    {
        public ChallengesPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            CurrentInstrumentHelper currentInstrumentHelper,
            IWebRequestManager webRequestManager,
            IDynamicLinkShareManager dynamicLinkShareManager,
            ILeaderboardFetcher leaderboardFetcher,
            ISubscriptionsStateManager subscriptionsStateManager,
            IMobileStorageFactory mobileStorageFactory,
            IAudioPlaybackLivecycleManager audioPlaybackLivecycleManager,
            IMainThreadService mainThreadService,
            IEntryNavigator entryNavigator,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper, webRequestManager, dynamicLinkShareManager, leaderboardFetcher, subscriptionsStateManager, mobileStorageFactory, audioPlaybackLivecycleManager, mainThreadService, entryNavigator, environmentProvider)
        {
            // This assignment runs after the base constructor has returned, so it overrides
            // whatever the base set. Any code inside the base constructor that reads the flag
            // still sees the earlier value, not false.
            IsChildOfTabPage = false;
        }
    }
}
