/*
 * Decides which onboarding page to open next and with which Prism navigation parameters. It draws
 * on the fetched instrument groups, the current-instrument helper, the subscription state and
 * flags kept in local storage. Most methods return a path and parameters for the caller to
 * navigate with, and NavigateToFinalOnboardingAsync performs the navigation itself on the main
 * thread. GetNavigationPathToFinalOnboardingAsync falls back to GetNavigationPathToInstrumentAsync
 * while no instrument is chosen or onboarding is not marked done. That instrument path may pick
 * and persist the only instrument of a preconfigured group. The IsOnboardingDoneKey flag and the
 * "hasPreloadLearnPathPageAlreadySeen" flag together decide when the user reaches the tab root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PushNotificationTagManagement;
using Welrito.Mobile.ViewModels._Helper.InstrumentsFetcher;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Onboarding;
using Xamarin.Essentials;
using AppConfiguration = Welrito.Mobile.ConfigAndUser.IConfigurationProvider;

namespace Welrito.Mobile.Helper.OnBoardingHelpers
{
    public class OnboardingNavigator : IOnboardingNavigator
    {
        private const string IsOnboardingDoneKey = nameof(IsOnboardingDoneKey);

        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IUserInstrumentsFetcher _userInstrumentsFetcher;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IPushNotificationTagManager _pushNotificationTagManager;
        private readonly AppConfiguration _configurationProvider;

        public OnboardingNavigator(ICurrentInstrumentHelper currentInstrumentHelper,
            IUserInstrumentsFetcher userInstrumentsFetcher,
            ISubscriptionsStateManager subscriptionsStateManager,
            IMobileStorageFactory mobileStorageFactory,
            IPushNotificationTagManager pushNotificationTagManager,
            AppConfiguration configurationProvider)
        {
            _currentInstrumentHelper = currentInstrumentHelper;
            _userInstrumentsFetcher = userInstrumentsFetcher;
            _subscriptionsStateManager = subscriptionsStateManager;
            _mobileStorageFactory = mobileStorageFactory;
            _pushNotificationTagManager = pushNotificationTagManager;
            _configurationProvider = configurationProvider;
        }

        /// <summary>
        /// From settings, every instrument is offered; otherwise only active ones are. An empty or
        /// null result throws InstrumentGroupNotFoundException. Without a preconfigured group, or
        /// when that group is not among the fetched ones, the group picker is shown with all
        /// collections.
        /// </summary>
        public async Task<(string Path, INavigationParameters NavigationParameters)> GetNavigationPathToInstrumentAsync(
            IHasUiHandlers handlers, bool isFromSettings)
        {
            IReadOnlyList<InstrumentGroupCollectionModel> instrumentGroups;
            if (isFromSettings)
            {
                instrumentGroups = await _userInstrumentsFetcher.GetAllInstrumentsAsync(handlers)
                    .ConfigureAwait(false);
            }
            else
            {
                instrumentGroups = await _userInstrumentsFetcher.GetActiveInstrumentsOnlyAsync(handlers)
                    .ConfigureAwait(false);
            }

            if (instrumentGroups == null || instrumentGroups.Count == 0)
            {
                throw new InstrumentGroupNotFoundException("can't get instrument group models");
            }

            if (!_currentInstrumentHelper.IsInstrumentGroupPreConfigured())
            {
                return GetInstrumentGroupPage(instrumentGroups);
            }

            // The group is preconfigured at this point, so this returns the app-settings name
            // rather than the cached instrument's group.
            var currentInstrumentGroupInternalName = _currentInstrumentHelper.GetInstrumentGroupInternalName();
            // Flattens every collection's groups and takes the first match, so if a name appears
            // twice the earlier collection wins.
            var instrumentGroup = instrumentGroups.SelectMany(group => group.InstrumentGroups)
                .FirstOrDefault(group => group.InternalName == currentInstrumentGroupInternalName);
            if (instrumentGroup == null)
            {
                return GetInstrumentGroupPage(instrumentGroups);
            }

            if (!isFromSettings)
            {
                // During onboarding, a group with exactly one instrument skips the type picker:
                // the instrument is persisted and tagged for push notifications, and the
                // availability page opens. From settings, the type picker is always shown.
                if (instrumentGroup.Instruments.Count == 1)
                {
                    var selectedInstrument = instrumentGroup.Instruments[0];

                    await _currentInstrumentHelper.PersistAsync(selectedInstrument).ConfigureAwait(false);
                    await _pushNotificationTagManager
                        .AddInstrumentGroupTagAsync(selectedInstrument.InstrumentGroupInternalName)
                        .ConfigureAwait(false);

                    return ("OnboardingInstrumentAvailabilityPage", new NavigationParameters());
                }

                var instrumentGroupChoice = new InstrumentGroupChoiceModel(instrumentGroup, 1);
                return GetInstrumentPage(instrumentGroupChoice);
            }

            var instrumentPageModel = new InstrumentGroupChoiceModel(instrumentGroup, 1);
            return GetInstrumentPage(instrumentPageModel);
        }

        public async Task<(string Path, INavigationParameters NavigationParameters)> GetNavigationPathToSubscriptionPageAsync(IHasUiHandlers handlers)
        {
            // Both queries are awaited before any branch. An active subscription goes on to the
            // final onboarding route even if the user is also premium. A premium user without one
            // gets the subscription page flagged as coming from onboarding. Everyone else gets a
            // free-trial page chosen by the feature flag.
            bool hasActiveSubscription = await _subscriptionsStateManager.HasActiveSubscriptionAsync(handlers).ConfigureAwait(false);
            bool isPremium = await _subscriptionsStateManager.IsUserPremiumAsync(handlers).ConfigureAwait(false);
            if (hasActiveSubscription)
            {
                var (path, navigationParameters) = await GetNavigationPathToFinalOnboardingAsync(handlers).ConfigureAwait(false);
                return (path, navigationParameters);
            }

            if (isPremium)
            {
                var initialSubscriptionNavParams = new NavigationParameters
                {
                    {"IsFromOnboardingNavParamKey", true}
                };
                return ("TeacherAssistSubscriptionPage", initialSubscriptionNavParams);
            }

            var freeTrialSubscriptionPagePath = _configurationProvider.GetConfiguration().FeatureFlagEnabled ?
                "OptInFreeTrialSubscriptionPage" :
                "FreeTrialSubscriptionPage";
            return (freeTrialSubscriptionPagePath, new NavigationParameters());
        }

        /// <summary>
        /// Resolves and navigates inside one main-thread callback. ConfigureAwait(true) keeps
        /// NavigateAsync on the UI thread after the awaited path lookup.
        /// </summary>
        public Task NavigateToFinalOnboardingAsync(PrismViewModelBase viewModel)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var (path, navParams) = await GetNavigationPathToFinalOnboardingAsync(viewModel).ConfigureAwait(true);
                await viewModel.NavigateAsync(path, navParams).ConfigureAwait(true);
            });
        }

        /// <summary>
        /// Trace with isAfterAppStart true, an instrument in memory and the preload page seen: the
        /// done flag is set and the result is "/NavigationPage/RootTabPage" with tab parameters.
        /// With no instrument in memory, which is typical straight after a restart, the done flag
        /// is removed and the absolute route back to InitialPage is returned. When not after app
        /// start and the preload page is unseen, the result depends on SetOnboardingDone having
        /// been called: if it was, the result is PreloadLearnPathPage; if not, the result is the
        /// instrument selection path.
        /// </summary>
        public async Task<(string Path, INavigationParameters NavigationParameters)> GetNavigationPathToFinalOnboardingAsync(
            IHasUiHandlers viewModel, bool isAfterAppStart = false)
        {
            var currentInstrument = _currentInstrumentHelper.GetCurrentCachedInstrument();
            var hasPreloadLearnPathPageAlreadySeen = _mobileStorageFactory.LocalStorage.GetBool("hasPreloadLearnPathPageAlreadySeen").GetValueOrDefault();

            if (isAfterAppStart)
            {
                if (currentInstrument == null || !hasPreloadLearnPathPageAlreadySeen)
                {
                    _mobileStorageFactory.LocalStorage.Remove(IsOnboardingDoneKey);
                    return ("/NavigationPage/InitialPage", new NavigationParameters());
                }
            }

            // Having seen the preload page is treated as proof that onboarding finished, so the
            // flag is restored even after it was removed.
            if (hasPreloadLearnPathPageAlreadySeen)
            {
                _mobileStorageFactory.LocalStorage.SetBool(IsOnboardingDoneKey, true);
            }

            var isOnboardingDone = _mobileStorageFactory.LocalStorage.GetBool(IsOnboardingDoneKey).GetValueOrDefault();
            if (currentInstrument == null || !isOnboardingDone)
            {
                return await GetNavigationPathToInstrumentAsync(viewModel, false).ConfigureAwait(false);
            }

            var path = hasPreloadLearnPathPageAlreadySeen ? "RootTabPage" : "PreloadLearnPathPage";

            // The tab parameters are built for PreloadLearnPathPage as well, not only for
            // RootTabPage.
            var navigationParameters = GetRootTabPageNavigationParameters();

            return ($"/NavigationPage/{path}", navigationParameters);
        }

        public void SetOnboardingDone()
        {
            _mobileStorageFactory.LocalStorage.SetBool(IsOnboardingDoneKey, true);
        }

        private (string Path, NavigationParameters NavigationParameters) GetInstrumentPage(
            InstrumentGroupChoiceModel instrument)
        {
            var path = "OnboardingInstrumentTypePage";
            var navParams = new NavigationParameters
            {
                {"SelectedInstrumentGroupNavParamKey", instrument}
            };
            return (path, navParams);
        }

        private (string Path, NavigationParameters NavigationParameters) GetInstrumentGroupPage(
            IReadOnlyList<InstrumentGroupCollectionModel> instrumentGroups)
        {
            var path = "OnboardingInstrumentGroupPage";
            var navParams = new NavigationParameters
            {
                {"AllInstrumentGroupsNavParamKey", instrumentGroups}
            };
            return (path, navParams);
        }

        /// <summary>
        /// Every tab goes in under the same "createTab" key, one entry per tab, in the order
        /// GetTabs returns them.
        /// </summary>
        private NavigationParameters GetRootTabPageNavigationParameters()
        {
            var tabsToAdd = GetTabs();
            var result = new NavigationParameters();
            foreach (var tab in tabsToAdd)
            {
                result.Add("createTab", tab);
            }

            return result;
        }

        /// <summary>
        /// The Piano group gets only songs and profile. The Violin group gets the violin tuner.
        /// Every other name, including null, gets the five-tab layout with the general tuner.
        /// </summary>
        private string[] GetTabs()
        {
            var instrumentGroupName = _currentInstrumentHelper.GetInstrumentGroupInternalName();

            if (instrumentGroupName == "Piano")
            {
                return new[]
                {
                    "BrowseSongsTabView",
                    "ProfileTabView",
                };
            }

            var tunerTabView = instrumentGroupName == "Violin"
                ? "TunerViolinTabView"
                : "TunerTabView";

            return new[]
            {
                "LearnPathTabView",
                "BrowseSongsTabView",
                "ChallengesTabView",
                tunerTabView,
                "ProfileTabView",
            };
        }
    }
}
