/*
 * Shows the user's past challenges together with their rank information. Initialization runs the
 * base setup and then asks the subscriptions manager whether the user is premium. Data loads only
 * after that, because the flag goes into every row model. LoadDataAsync fetches through the web
 * request manager's cached fetch and keeps only challenges that ended before the server's current
 * time. It sorts them newest-ended first and replaces the Challenges collection. Tapping a row
 * opens the challenges page with the tapped model as its navigation parameter.
 */
namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges.ChallengeHistory
{
    using Prism.Navigation;
    using Prism.Services;
    using Prism.Services.Dialogs;
    using Welrito.Common;
    using Welrito.Mobile.Auth;
    using Welrito.Mobile.CanvasComponents;
    using Welrito.Mobile.Helper.CurrentInstrumentHelper;
    using Welrito.Mobile.Model.TabbedPage.Activities.Challenge;
    using Welrito.Mobile.MobileStorage;
    using Welrito.Mobile.RestClient.Proxy.Models;
    using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
    using Welrito.Mobile.ViewModels.Base;
    using Welrito.Mobile.ViewModels.Commands;
    using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
    using Welrito.Mobile.WebRequestManagement.Api;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using static Welrito.Mobile.Helper.ResxHelper;

    public class ChallengeHistoryPageViewModel : PrismInstrumentRequiredBaseViewModel
    {
        /// <summary>
        /// Passed as the base and specific keys to FetchCached; each constant's value is its own
        /// name.
        /// </summary>
        public const string ChallengeHistoryBaseKey = nameof(ChallengeHistoryBaseKey);
        public const string ChallengeHistorySpecificKey = nameof(ChallengeHistorySpecificKey);

        private readonly IWebRequestManager _webRequestManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;

        /// <summary>
        /// Set once during initialization, before LoadDataAsync, and copied into each
        /// ChallengeWithRankInfoModel when the models are built.
        /// </summary>
        private bool _isUserPremium;
        private ObservableCollection<ChallengeWithRankInfoModel> _challenges;
        private ICommand _itemTappedCommand;

        public ObservableCollection<ChallengeWithRankInfoModel> Challenges
        {
            get => this._challenges;
            // The collection is replaced as a whole, not changed in place, so assigning it is what
            // notifies the view.
            set => SetProperty(ref _challenges, value);
        }

        /// <summary>
        /// Created on first access and then reused from the field. The tapped ChallengeModel is
        /// passed under ChallengesViewModel.ChallengeNavigationParamKey.
        /// </summary>
        public ICommand ItemTappedCommand => this._itemTappedCommand?? (this._itemTappedCommand = new BusinessAwareDelegateCommand<ChallengeModel>(this,
            GetCommandName(),
            async challengeModel =>
            {
                const string pageName = "ChallengesPage";
                var navigationParams = new NavigationParameters
                {
                    { ChallengesViewModel.ChallengeNavigationParamKey, challengeModel}
                };

                // Wait for page transition to be finished
                await this.NavigateAsync(pageName, navigationParams).ConfigureAwait(false);
            }));

        public ChallengeHistoryPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            ISubscriptionsStateManager subscriptionsStateManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            this._webRequestManager = webRequestManager;
            this._subscriptionsStateManager = subscriptionsStateManager;

            Title = Localize("ChallengeHistoryPageTitle");
        }

        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            await base.InternalInitializeAsync(parameters).ConfigureAwait(false);

            // This must be awaited before LoadDataAsync, because every model built there takes the
            // premium flag in its constructor.
            this._isUserPremium = await this._subscriptionsStateManager.IsUserPremiumAsync(this).ConfigureAwait(false);

            await LoadDataAsync().ConfigureAwait(false);
        }

        private async Task LoadDataAsync()
        {
            var baseKey = ChallengeHistoryBaseKey;
            var specificKey = ChallengeHistorySpecificKey;

            var identityIdentifier = App.User.IdentityIdentifier;
            var instrumentGroupInternalName = this.CurrentInstrument.InstrumentGroupInternalName;
            // The limit comes from configuration only when both Configuration and
            // ChallengeHistoryLimit are non-null; otherwise 10 past challenges are requested.
            var maxPastChallenges = App.Configuration?.ChallengeHistoryLimit?? 10;  //Default 10

            // The user identifier, instrument group and limit are passed both to the request and
            // to FetchCached after the two keys. Failures go to the default handlers with the
            // localized message key. A null Value becomes an empty list, so the filter below
            // produces an empty collection instead of failing.
            var allChallengesWithRankInfo = (await this._webRequestManager.FetchCached(
                this,
                (client, cancellationToken) => client.GetAllChallengesWithRankInfoAsync(identityIdentifier, instrumentGroupInternalName, maxPastChallenges, cancellationToken),
                baseKey,
                specificKey,
                identityIdentifier,
                instrumentGroupInternalName,
                maxPastChallenges).WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading challenge history").FetchAsync().ConfigureAwait(false)).Value
                    ?? new System.Collections.Generic.List<ClientChallengeWithRankInfo>();

            try
            {
                // The comparison is strictly less-than against ServerNow from the same response.
                // For example, with ServerNow at 12:01, a challenge with ValidTo 12:00 is kept,
                // while one with ValidTo 12:01 or 12:05 is left out. The descending sort puts the
                // most recently ended challenge first.
                var challenges = allChallengesWithRankInfo
                    .Where(c => c.ChallengeWithNow.Challenge.ValidTo < c.ChallengeWithNow.ServerNow)
                    .OrderByDescending(c => c.ChallengeWithNow.Challenge.ValidTo)
                    .Select(challengeWithRankInfo =>
                        new ChallengeWithRankInfoModel(challengeWithRankInfo, CurrentInstrument.Id, this._isUserPremium));

                // The LINQ query is deferred and only runs here. Errors from the filter or from
                // model construction therefore happen inside this try, and Challenges keeps its
                // previous value when HandleError runs.
                Challenges = new ObservableCollection<ChallengeWithRankInfoModel>(challenges);
            }
            catch (System.Exception ex)
            {
                HandleError(Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something went wrong handling result of GetAllChallengesWithRankInfo",
                    ex);
            }
        }
    }
}
