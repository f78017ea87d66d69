using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.DynamicLinking;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
using Welrito.Mobile.ViewModels._Helper.MaxDifficultyFetcher;
using Welrito.Mobile.ViewModels._Helper.SongNavigator;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges
{
    /// <summary>
    /// Challenges screen opened on its own, not as a tab. Unlike the other constructors it takes
    /// the concrete CurrentInstrumentHelper, so the container has to be able to build that type.
    /// </summary>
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
            IMaxDifficultyFetcher maxDifficultyFetcher,
            ILeaderboardFetcher leaderboardFetcher,
            ISubscriptionsStateManager subscriptionsStateManager,
            ISongNavigator songNavigator,
            IMobileStorageFactory mobileStorageFactory) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper, webRequestManager, dynamicLinkShareManager, maxDifficultyFetcher, leaderboardFetcher, subscriptionsStateManager, songNavigator, mobileStorageFactory)
        {
            // Marks this screen as opened outside the tab page; the shared base class uses this
            // flag.
            IsChildOfTabPage = false;
        }
    }
}
