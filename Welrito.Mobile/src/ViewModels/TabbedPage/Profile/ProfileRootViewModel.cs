/*
 * Keeps the profile tab's user, current instrument label and highest completed level number up to
 * date. LoadDataAsync runs when the page is navigated to and again each time the tab becomes
 * active, and it awaits its steps in order: the user refresh, the level lookup, then the cached
 * current instrument. The level lookup is two chained requests: cached level entries for the
 * current instrument group, then, inside that request's new-data handler, an uncached list of
 * level entry IDs with accomplishments that is joined to them. Exceptions raised while handling
 * results are caught and passed to HandleError with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities.Campaign;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    public class ProfileRootViewModel : PrismInstrumentRequiredTabBaseViewModel, INavigatingAware
    {
        /// <summary>
        /// Assigned once in the constructor and used by all three loaders to build their cached or
        /// uncached requests.
        /// </summary>
        private readonly IWebRequestManager _webRequestManager;

        /// <summary>
        /// Both command fields are filled on the first read of their property and reused
        /// afterwards, so each command is built only once.
        /// </summary>
        private ICommand _navigateToSettingsPageCommand;
        private ICommand _navigateToInstrumentSelectionPageCommand;

        private string _selectInstrumentText;
        /// <summary>
        /// Stays 0 until LoadAccomplishments finds a matching level entry.
        /// </summary>
        private int _maxLevelNumberCompleted;

        public ICommand NavigateToSettingsPageCommand
        {
            get
            {
                return _navigateToSettingsPageCommand ?? (_navigateToSettingsPageCommand = new BusinessAwareDelegateCommand(
                           this,
                           GetCommandName(),
                           async () =>
                           {
                               await NavigationService.NavigateAsync("SettingsPage");
                           }));
            }
        }

        public ICommand NavigateToInstrumentSelectionPageCommand
        {
            get
            {
                return _navigateToInstrumentSelectionPageCommand ?? (_navigateToInstrumentSelectionPageCommand = new BusinessAwareDelegateCommand(
                    this,
                    GetCommandName(),
                    async () =>
                    {
                        await NavigationService.NavigateAsync(
                            "InstrumentSelectionPage",
                            new NavigationParameters
                            {
                                { "IsBackNavigationAllowed", true }
                            });
                    }));
            }
        }



        public string SelectInstrumentText
        {
            get => _selectInstrumentText;
            set => SetProperty(ref _selectInstrumentText, value);
        }

        /// <summary>
        /// Has no backing field and reads App.User each time, so the view only sees a new value
        /// when LoadUserAsync raises PropertyChanged for it. It is null while no user is set.
        /// </summary>
        public string Nickname => App.User?.Nickname;

        /// <summary>
        /// Also read from App.User and refreshed together with Nickname in LoadUserAsync.
        /// </summary>
        public string Email => App.User?.Nickname;

        public int MaxLevelNumberCompleted
        {
            get => _maxLevelNumberCompleted;
            set => SetProperty(ref _maxLevelNumberCompleted, value);
        }

        public ProfileRootViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                currentInstrumentHelper)
        {
            _webRequestManager = webRequestManager;
        }

        protected override async Task OnNavigatingToWithInstrumentInitialized(INavigationParameters parameters)
        {
            await LoadDataAsync();
        }

        /// <summary>
        /// Reloads only when the tab becomes active, not when it becomes inactive, so switching
        /// back to the tab refreshes the data.
        /// </summary>
        protected override async Task OnIsActiveChangedWithInstrumentInitialized()
        {
            if (IsActive)
            {
                await LoadDataAsync();
            }
        }

        /// <summary>
        /// The user is loaded before the levels, and the instrument label is set last. Any
        /// exception that escapes these steps is caught here, so earlier values stay on screen and
        /// the caller does not fault.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                await LoadUserAsync();
                await LoadHighestLevelCompleted();

                var exampleInstrumentCacheHolder = await CurrentInstrumentHelper.GetCurrentCachedInstrumentAsync();

                // Falls back to the localized default label when no instrument is cached or the
                // cached one has no Name.
                SelectInstrumentText = exampleInstrumentCacheHolder?.Name ?? ResxHelper.Localize(nameof(Resources.RootProfileSelectInstrumentLabelDefaultValue));
            }
            catch (Exception ex)
            {
                HandleError(
                    ResxHelper.Localize(nameof(Resources.ApplicationAnUnexpectedErrorOccuredMessage)),
                    $"Something went wrong handling loading profile data",
                    ex);
            }
        }

        /// <summary>
        /// The cache entry is keyed by this method's name and the client method's name.
        /// LoadAccomplishments is called only from the new-data handler, so MaxLevelNumberCompleted
        /// is updated only after level entries have arrived.
        /// </summary>
        private async Task LoadHighestLevelCompleted()
        {
            await _webRequestManager
                .FetchCached(
                    async client => await client.FindLevelEntriesByInstrumentGroupIdWithHttpMessagesAsync(instrumentGroupId: CurrentInstrument.InstrumentGroupId),
                    nameof(LoadHighestLevelCompleted),
                    nameof(IWelritoAppRestClient.FindLevelEntriesByInstrumentGroupIdWithHttpMessagesAsync))
                .WithDefaultFailureHandlers(
                    this,
                    "Something went wrong getting level entries")
                .OnNewDataAsync(async levelEntriesFromWeb =>
                {
                    // This local try/catch keeps an error in the nested accomplishment request
                    // inside this handler. The error is reported with the level entry call's name.
                    try
                    {
                        await LoadAccomplishments(levelEntriesFromWeb);
                    }
                    catch (Exception ex)
                    {
                        HandleError(
                            ResxHelper.Localize(nameof(Resources.ApplicationAnUnexpectedErrorOccuredMessage)),
                            $"Something went wrong handling result of {nameof(IWelritoAppRestClient.FindLevelEntriesByInstrumentGroupIdWithHttpMessagesAsync)}",
                            ex);
                    }
                })
                .FetchAsync();
        }

        /// <summary>
        /// Accomplishments are fetched uncached, so they are requested fresh on every load and then
        /// matched by ID against the level entries passed in.
        /// </summary>
        private async Task LoadAccomplishments(IList<RestClient.Proxy.Models.LevelEntry> levelEntriesFromWeb)
        {
            await _webRequestManager
                .FetchUncached(
                    async client => await client.FindLevelEntryIdsWithAccomplishmentsWithHttpMessagesAsync())
                .WithDefaultFailureHandlers(
                    this,
                    "Something went wrong getting levels with accomplishments")
                .OnNewDataSynchronous(levelEntryIdsWithAccomplishmentsFromWeb =>
                {
                    try
                    {
                        var levelEntryWithAccomplishments = new List<LevelEntryWithAccomplishmentModel>();

                        // Each accomplishment ID is found with a linear FirstOrDefault search, so
                        // the cost grows with both list sizes. If levelEntriesFromWeb holds
                        // duplicate IDs, the first match wins.
                        foreach (var levelEntryIdsWithAccomplishment in levelEntryIdsWithAccomplishmentsFromWeb)
                        {
                            var levelEntry = levelEntriesFromWeb
                                .FirstOrDefault(l => l.Id == levelEntryIdsWithAccomplishment.LevelEntryId);

                            // An accomplishment whose level entry is not in this instrument
                            // group's list is skipped.
                            if (levelEntry == null)
                            {
                                continue;
                            }

                            var levelEntryWithAccomplishmentModel = new LevelEntryWithAccomplishmentModel(levelEntry, CurrentInstrument.Id)
                            {
                                Accomplishment = new AccomplishmentModel(levelEntryIdsWithAccomplishment.Accomplishment)
                            };

                            levelEntryWithAccomplishments.Add(levelEntryWithAccomplishmentModel);
                        }

                        // Sorting by LevelEntryNumber puts the highest-numbered level last. For
                        // example, matched numbers 3, 1, 5 become 1, 3, 5.
                        levelEntryWithAccomplishments = levelEntryWithAccomplishments
                            .OrderBy(l => l.LevelEntryNumber)
                            .ToList();

                        // Every model built above is given an AccomplishmentModel, so this returns
                        // the last sorted entry; in the example that is level 5.
                        var lastAccomplishedLevelEntry = levelEntryWithAccomplishments.LastOrDefault(l => l.Accomplishment != null);

                        // An empty list, meaning no accomplishments or none that match, gives 0.
                        MaxLevelNumberCompleted = lastAccomplishedLevelEntry?.LevelEntryNumber ?? 0;
                    }
                    catch (Exception ex)
                    {
                        HandleError(
                            ResxHelper.Localize(nameof(Resources.ApplicationAnUnexpectedErrorOccuredMessage)),
                            $"Something went wrong handling result of {nameof(IWelritoAppRestClient.FindLevelEntryIdsWithAccomplishmentsWithHttpMessagesAsync)}",
                            ex);
                    }
                })
                .FetchAsync();
        }

        /// <summary>
        /// App.User must already be set, because its Id is read without a null check.
        /// </summary>
        private async Task LoadUserAsync()
        {
            await _webRequestManager
                .FetchCached(
                    client => client.FindUserByIdWithHttpMessagesAsync(App.User.Id),
                    nameof(LoadUserAsync),
                    nameof(IWelritoAppRestClient.FindUserByIdWithHttpMessagesAsync))
                .WithDefaultFailureHandlers(
                    this,
                    "Something went wrong refreshing userinfo")
                .OnNewDataSynchronous(async user =>
                {
                    // Replaces the shared App.User, then raises PropertyChanged for Nickname and
                    // Email because both read from it.
                    App.User = user;
                    RaisePropertyChanged(nameof(Nickname));
                    RaisePropertyChanged(nameof(Email));
                })
                .FetchAsync();
        }
    }
}
