/*
 * Loads the campaign's level entries for the current instrument group through the web request
 * manager's cached fetch, keeps only entries with a valid general track, orders them by level
 * entry number and wraps each in a model that carries the user's premium state. It then fetches
 * the ids of accomplished level entries without caching and marks the matching models.
 * Initialization decides hint visibility, asks for premium status and only then loads levels,
 * because the models take the premium flag when they are built. Each navigation to the page
 * reloads accomplishments against the collection currently bound. One local storage flag drives
 * both the campaign hint and the tutorial.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities.Campaign;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.SongNavigator;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.Campaign
{
    public class CampaignPageViewModel : PrismInstrumentRequiredBaseViewModel, INavigatedAware
    {
        private readonly IWebRequestManager _webRequestManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly ISongNavigator _songNavigator;

        /// <summary>
        /// Read once during initialization and handed to every model built afterwards; a
        /// pull-to-refresh reuses the stored value without asking the subscriptions manager again.
        /// </summary>
        private bool _isUserPremium;
        private bool _isRefreshing;
        private bool _showCampaignHint;
        private ICommand _confirmCampaignHintCommand;
        private bool _showTutorial;
        private ICommand _hideCampaignHintCommand;
        private ICommand _itemTappedCommand;
        private ICommand _refreshCommand;

        private ObservableCollection<LevelEntryWithAccomplishmentModel> _levelEntryAccomplishmentCollection;


        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public bool ShowCampaignHint
        {
            get => _showCampaignHint;
            set => SetProperty(ref _showCampaignHint, value);
        }

        public ICommand ConfirmCampaignHintCommand
        {
            get
            {
                // The flag is written before SetShowCampaignHint runs so that method reads true
                // and hides the hint; the tutorial is then started in memory for this session.
                return _confirmCampaignHintCommand ??= new BusinessAwareDelegateCommand(
                    this,
                    GetCommandName(),
                    () =>
                    {
                        MobileStorageFactory.LocalStorage.SetBool(
                            MobileStorageConstants.CacheKeys.CampaignHintCacheKey,
                            true);

                        SetShowCampaignHint();

                        // Start tutorial after hints have gone
                        ShowTutorial = true;
                    });
            }
        }

        public bool ShowTutorial
        {
            get => _showTutorial;
            set => SetProperty(ref _showTutorial, value);
        }

        public ICommand HideCampaignHintCommand
        {
            // Only clears the in-memory property and stores nothing, so the hint appears again the
            // next time initialization calls SetShowCampaignHint.
            get { return _hideCampaignHintCommand ??= new TrackableDelegateCommand(this, GetCommandName(), () => { ShowCampaignHint = false; }); }
        }

        public ICommand ItemTappedCommand
        {
            get
            {
                // The tapped item is a LevelEntryWithAccomplishmentModel; navigation uses it
                // directly.
                return _itemTappedCommand ??= new BusinessAwareDelegateCommand<LevelEntryWithAccomplishmentModel>(
                    this,
                    GetCommandName(),
                    levelEntryWithAccomplishmentModel => _songNavigator.NavigateToTrackDetailPageAsync(
                        levelEntryWithAccomplishmentModel,
                        this));
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Passes true as the refresh flag, so progress is shown through IsRefreshing
                // instead of the general busy indicator. Observing both properties re-evaluates
                // the can-execute check, keeping the command disabled while either kind of load is
                // running.
                return _refreshCommand ??= new TrackableDelegateCommand(this,
                        GetCommandName(),
                        () => LoadLevelsAsync(true, true),
                        () => !IsRefreshing && !IsBusy)
                    .ObservesProperty(() => IsRefreshing)
                    .ObservesProperty(() => IsBusy);
            }
        }

        public ObservableCollection<LevelEntryWithAccomplishmentModel> LevelEntryAccomplishmentCollection
        {
            get => _levelEntryAccomplishmentCollection;
            set
            {
                SetProperty(ref _levelEntryAccomplishmentCollection, value);
            }
        }

        public CampaignPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            ISubscriptionsStateManager subscriptionsStateManager,
            ISongNavigator songNavigator,
            IMobileStorageFactory mobileStorageFactory)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                currentInstrumentHelper,
                mobileStorageFactory)
        {
            Title = ResxHelper.Localize(ResxConstants.CampaignPageTitle);

            _webRequestManager = webRequestManager;
            _subscriptionsStateManager = subscriptionsStateManager;
            _songNavigator = songNavigator;
            // Starts as true only when the hint was already confirmed; otherwise the hint
            // confirmation sets it after the hint is dismissed.
            ShowTutorial = MobileStorageFactory.LocalStorage.GetBool(MobileStorageConstants.CacheKeys
                .CampaignHintCacheKey) ?? false;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// When the collection is still null or empty, LoadAccomplishmentsAsync returns a completed
        /// task and no request is made.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Load accomplishment everytime the page gets visible
            await LoadAccomplishmentsAsync(LevelEntryAccomplishmentCollection);
        }

        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            await base.InternalInitializeAsync(parameters);

            // Runs before the awaited calls, so the hint state is already set while premium status
            // and levels are still loading.
            SetShowCampaignHint();

            // Must complete before LoadLevelsAsync, since each LevelEntryWithAccomplishmentModel
            // receives this flag in its constructor.
            _isUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this);

            // The false refresh flag routes progress to the general busy indicator rather than the
            // pull-to-refresh spinner.
            await LoadLevelsAsync(false, true);
        }

        /// <summary>
        /// The refresh flag picks which indicator the start and finally handlers drive; the second
        /// flag decides whether accomplishments are awaited inside the new-data handler. Both
        /// callers here pass true for it.
        /// </summary>
        private Task LoadLevelsAsync(bool isRefreshRequested, bool loadAccomplishmentsBlocking)
        {
            return _webRequestManager.FetchCached(
                    this,
                    (client, cancellationToken) => client.FindLevelEntriesByInstrumentGroupIdWithHttpMessagesAsync(
                        CurrentInstrument.InstrumentGroupId,
                        cancellationToken: cancellationToken),
                    logTag: nameof(LoadLevelsAsync),
                    nameof(IWelritoAppRestClient.FindLevelEntriesByInstrumentGroupIdWithHttpMessagesAsync))
                .WithDefaultFailureHandlers(this, messageToDisplayToUser: ResxConstants.ApplicationAnUnexpectedErrorOccuredMessage, "Something went wrong getting level entries")
                .OnNewDataAsync(
                    async levelEntriesFromWeb =>
                    {
                        // Bind the loaded data
                        try
                        {
                            // Filter, then sort, then map: entries numbered 3, 1 and 2, where
                            // entry 2 has an invalid track, become models for 1 and then 3.
                            var campaignEntryModels = levelEntriesFromWeb.Where(
                                    entryFromWeb => GeneralTrackModel.IsGeneralTrackFromWebValid(entryFromWeb?.GeneralTrack))
                                .OrderBy(entryFromWeb => entryFromWeb.LevelEntryNumber)
                                .Select(entryFromWeb => new LevelEntryWithAccomplishmentModel(entryFromWeb, CurrentInstrument.Id, _isUserPremium))
                                .ToList();

                            // Bind collection to an observable collection to fill the list
                            LevelEntryAccomplishmentCollection = new ObservableCollection<LevelEntryWithAccomplishmentModel>(campaignEntryModels);

                            if (loadAccomplishmentsBlocking)
                            {
                                // Fetch the accomplishments for the song
                                await LoadAccomplishmentsAsync(campaignEntryModels);
                            }
                        }
                        catch (Exception e)
                        {
                            // Covers failures while mapping entries and while loading
                            // accomplishments, since both run inside this handler.
                            HandleError(
                                ResxHelper.Localize(ResxConstants.ApplicationAnUnexpectedErrorOccuredMessage),
                                $"Something went wrong handling result of {nameof(IWelritoAppRestClient.FindLevelEntriesByInstrumentGroupIdWithHttpMessagesAsync)}",
                                e);
                        }
                    })
                .OnStartSynchronous(   () => HandleBusyIndicator(isRefreshRequested, true))
                .OnFinallySynchronous(() => HandleBusyIndicator(isRefreshRequested, false))
                .FetchAsync();
        }

        /// <summary>
        /// Each returned id is matched against the given models by a linear search on Id, so the
        /// cost grows with the product of both counts.
        /// </summary>
        private Task LoadAccomplishmentsAsync(IList<LevelEntryWithAccomplishmentModel> levelEntryWithAccomplishmentModels)
        {
            // Nothing is fetched for a null list, which is the case when the page is navigated to
            // before any levels have been bound.
            if (levelEntryWithAccomplishmentModels == null)
            {
                return Task.CompletedTask;
            }

            // Without models there is nothing to mark, so the request is skipped.
            if (levelEntryWithAccomplishmentModels.Count == 0)
            {
                return Task.CompletedTask;
            }

            return _webRequestManager.FetchUncached(
                    this,
                    (client, cancellationToken) => client.FindLevelEntryIdsWithAccomplishmentsWithHttpMessagesAsync(cancellationToken: cancellationToken))
                .WithDefaultFailureHandlers(this, messageToDisplayToUser: ResxConstants.ApplicationAnUnexpectedErrorOccuredMessage,"Something went wrong getting GeneralTrack ids with accomplishment")
                .OnNewDataSynchronous(levelEntryIdsWithAccomplishment =>
                {
                    // With models 10 and 11 and returned ids 11 and 12, model 11 gets SetResult,
                    // while 12 is logged as an error listing the searched ids as "10,11".
                    foreach (var levelEntryIdWithAccomplishment in levelEntryIdsWithAccomplishment)
                    {
                        var levelEntryWithAccomplishmentModel =
                            levelEntryWithAccomplishmentModels.FirstOrDefault(c =>
                                c.Id == levelEntryIdWithAccomplishment.LevelEntryId);

                        if (levelEntryWithAccomplishmentModel != null)
                        {
                            levelEntryWithAccomplishmentModel.SetResult(levelEntryIdWithAccomplishment);
                        }
                        else
                        {
                            var databaseModelIds = levelEntryWithAccomplishmentModels
                                .Select(c => c.Id)
                                .ToList();

                            var message = $"No level entry found with id ({levelEntryIdWithAccomplishment.LevelEntryId}) " +
                                          "although there's an accomplishment for it. " +
                                          $"Was looking for accomplishment for level entry with ids: {string.Join(",", databaseModelIds)}";

                            Logger.Error(new MessageOnlyException(message), message);
                        }
                    }
                }).RemoveDefaultBusyHandling().FetchAsync();
        }

        /// <summary>
        /// Start and finally pass the same refresh flag, so each NotifyBusyStart is paired with
        /// NotifyBusyEnd, and IsRefreshing is set true and then back to false.
        /// </summary>
        private void HandleBusyIndicator(bool isRefreshRequested, bool isBusy)
        {
            if (isRefreshRequested)
            {
                IsRefreshing = isBusy;
            }
            else
            {
                if (isBusy)
                {
                    NotifyBusyStart();
                }
                else
                {
                    NotifyBusyEnd();
                }
            }
        }

        /// <summary>
        /// Every entry is cleared first, so afterwards at most one entry is marked: the first whose
        /// model has no accomplishment. For entries with HasAccomplishment true, false and false,
        /// only the second is marked; when all are accomplished, none is.
        /// </summary>
        private static void SetCurrentSongToPlay(List<CampaignEntryModel> campaignEntries)
        {
            if (campaignEntries == null || campaignEntries.Count <= 0)
            {
                return;
            }

            var accomplishmentItemToPlay = campaignEntries
                .FirstOrDefault(c => c.LevelEntryWithAccomplishmentModel.HasAccomplishment == false);

            campaignEntries.ForEach(l => l.LevelEntryWithAccomplishmentModel.IsCurrentSongToPlay = false);

            if (accomplishmentItemToPlay?.LevelEntryWithAccomplishmentModel != null)
            {
                accomplishmentItemToPlay.LevelEntryWithAccomplishmentModel.IsCurrentSongToPlay = true;
            }
        }

        private void SetShowCampaignHint()
        {
            // A missing stored value counts as false, so the hint shows until the confirm command
            // stores true.
            ShowCampaignHint = !(MobileStorageFactory.LocalStorage.GetBool(MobileStorageConstants.CacheKeys
                .CampaignHintCacheKey) ?? false);
        }
    }
}
