/*
 * Lists the Christmas-genre general tracks for the current instrument and marks each one with the
 * user's accomplishment for it. The first navigation loads tracks through the cached request path,
 * keeps only those whose instrument group matches the current instrument, wraps them in entry
 * models, and then loads accomplishments in a separate uncached request. Later navigations reload
 * only the accomplishments, so progress updates without fetching the list again. Pull-to-refresh
 * repeats the full load using the refresh indicator instead of the busy indicator. Tapping an
 * entry opens the main page with that entry, and Destroy passes destruction on to the entry
 * models.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.ChristmasSongs
{
    public class ChristmasSongsPageViewModel : PrismInstrumentRequiredBaseViewModel, IDestructible
    {

        /// <summary>
        /// Genre name sent to the server and repeated in the error messages.
        /// </summary>
        private const string ChristmasGenreName = "Christmas";

        private readonly IWebRequestManager _webRequestManager;

        public ChristmasSongsPageViewModel(
          INavigationService navigationService,
          IPageDialogService pageDialogService,
          IDeviceService deviceService,
          IBehaviorTracker behaviorTracker,
          IWebRequestManager webRequestManager,
          IAuthManager authManager,
          ICurrentInstrumentHelper currentInstrumentHelper)
          : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper)
        {
            _webRequestManager = webRequestManager;
            Title = ResxHelper.Localize("ActivitiesSelectionWinterSongsTitle");
        }

        private ObservableCollection<GeneralTrackEntryModel> _christmasSongs;

        public ObservableCollection<GeneralTrackEntryModel> ChristmasSongs
        {
            get => _christmasSongs;
            set => SetProperty(ref _christmasSongs, value);
        }

        /// <summary>
        /// Cleared only after the first full load has been awaited, so later navigations take the
        /// accomplishments-only path.
        /// </summary>
        private bool _isFirstPageLoad = true;

        protected override async Task OnNavigatingToWithInstrumentInitialized(INavigationParameters parameters)
        {
            if (_isFirstPageLoad)
            {
                // Accomplishments are loaded inside the data handler after the list is built,
                // because they are matched against the entries in ChristmasSongs.
                await LoadChristmasSongsAsync(isRefreshRequested: false, loadAccomplishmentsBlocking: true);
                _isFirstPageLoad = false;
            }
            else
            {
                await LoadAccomplishmentsAsync();
            }
        }

        /// <summary>
        /// isRefreshRequested chooses which indicator is toggled (IsRefreshing or IsBusy);
        /// loadAccomplishmentsBlocking makes the data handler await the accomplishments request
        /// before it finishes.
        /// </summary>
        private async Task LoadChristmasSongsAsync(bool isRefreshRequested, bool loadAccomplishmentsBlocking)
        {
            await _webRequestManager
                 .FetchCached(async (IWelritoAppRestClient client) => await client.GetGeneralTracksByGenreNameWithHttpMessagesAsync(ChristmasGenreName), nameof(ChristmasSongsPageViewModel), "LoadChristmasSongsAsync")
                 .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting general tracks filtered by genre (" + ChristmasGenreName + ")")
                 .OnNewDataAsync(async generalChristmasTracksFromWeb =>
                 {
                     try
                     {
                        // just filter those who match instrument...
                        var generalChristmasTracksFiltered = generalChristmasTracksFromWeb.Where(g => g.InstrumentGroup.Id == CurrentInstrument.InstrumentGroupId);
                         // The collection is replaced as a whole, so a refresh drops the previous
                         // entry models and any accomplishments set on them;
                         // LoadAccomplishmentsAsync then fills the accomplishments in again.
                         ChristmasSongs = new ObservableCollection<GeneralTrackEntryModel>(
                             generalChristmasTracksFiltered
                                 .Select(t => new GeneralTrackEntryModel(t, CurrentInstrument.Id))
                             );
                         if (loadAccomplishmentsBlocking)
                         {
                             await LoadAccomplishmentsAsync();
                         }
                     }
                     catch (Exception ex)
                     {
                         // Errors from filtering, building the entries or the awaited
                         // accomplishments load are reported through HandleError with a localized
                         // message rather than leaving the handler.
                         HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Something went wrong handling result of {nameof(IWelritoAppRestClient.GetGeneralTracksByGenreNameWithHttpMessagesAsync)} with parameter value { ChristmasGenreName }", ex);
                     }
                 })
                 .OnStartSynchronous(
                     () => HandleBusyIndicator(isRefreshRequested, isBusy: true)
                 )
                 .OnFinallySynchronous(
                     () => HandleBusyIndicator(isRefreshRequested, isBusy: false)
                 )
                 .FetchAsync();
        }

        /// <summary>
        /// Example: the first load sets IsBusy to true in the start hook and back to false in the
        /// finally hook, while a refresh toggles IsRefreshing instead; the refresh command's
        /// can-execute watches both.
        /// </summary>
        private void HandleBusyIndicator(bool isRefreshRequested, bool isBusy)
        {
            if (isRefreshRequested)
            {
                IsRefreshing = isBusy;
            }
            else
            {
                IsBusy = isBusy;
            }
        }

        private async Task LoadAccomplishmentsAsync()
        {

            // Skipped when the list is null or empty, since a null ChristmasSongs makes the
            // comparison false.
            if (ChristmasSongs?.Count > 0)
            {
                // Ids are sent as nullable Guids and kept in a local list so the error log below
                // can show which ids were requested.
                var generalTrackIds = this.ChristmasSongs.Select(c => new Guid?(c.Id)).ToList();
                await _webRequestManager.FetchUncached(
                                    async (IWelritoAppRestClient client) => await client.GetGeneralTrackIdsWithAccomplishmentsWithHttpMessagesAsync(generalTrackIds))
                        .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting GeneralTrack ids with accomplishment")
                        .OnNewDataSynchronous(generalTrackIdWithAccomplishments =>
                        {
                            try
                            {
                                // Only tracks named in the response are updated; a track missing
                                // from the response keeps whatever Accomplishment it already had.
                                generalTrackIdWithAccomplishments.ForEach(g =>
                                {
                                    var track = ChristmasSongs.FirstOrDefault(c => c.Id == g.GeneralTrackId);
                                    // A null accomplishment is logged and skipped, and an id that
                                    // matches no loaded song is logged along with all requested
                                    // ids.
                                    if (g.Accomplishment == null)
                                    {
                                        Logger.Error("Accomplishment for track with id ({0}) is null.", g.GeneralTrackId);
                                    }
                                    else if (track != null)
                                    {
                                        track.Accomplishment = new AccomplishmentModel(g.Accomplishment);
                                    }
                                    else
                                    {
                                        Logger.Error("No christmas song found with id ({0}) although there's an accomplishment for it. Was looking for accomplishment for generalTracks with ids: {1} ", g.GeneralTrackId, string.Join(",", generalTrackIds));
                                    
                                    }
                                });
                            }
                            catch (Exception ex)
                            {
                                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Something went wrong handling result of {nameof(IWelritoAppRestClient.GetGeneralTrackIdsWithAccomplishmentsWithHttpMessagesAsync)}", ex);
                            }
                        })
                        .OnStartSynchronous(
                            () => { }
                        )
                        .OnFinallySynchronous(
                            () => { }
                        )
                        .FetchAsync();
            }
        }

        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            private set
            {
                SetProperty(ref _isRefreshing, value);
            }
        }

        private ICommand _itemTappedCommand;

        public ICommand ItemTappedCommand
        {
            get
            {
                return _itemTappedCommand
                       ?? (_itemTappedCommand = new BusinessAwareDelegateCommand<GeneralTrackEntryModel>(this, GetCommandName(), async generalTrackEntryModel =>
                       {
                           var p = new NavigationParameters();
                           // The tapped entry model itself is passed to MainPage under the key
                           // EntryModel.
                           p.Add("EntryModel", generalTrackEntryModel);
                           await NavigationService.NavigateAsync("MainPage", p);
                       }));
            }
        }
        private ICommand _refreshCommand;
        /// <summary>
        /// Can execute only while no load is running. ObservesProperty re-checks this whenever
        /// IsRefreshing or IsBusy changes, so the command is disabled during both the first load
        /// and a refresh.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return _refreshCommand
                       ?? (_refreshCommand = new TrackableDelegateCommand(this, GetCommandName(),
                           async () =>
                           {
                               await LoadChristmasSongsAsync(isRefreshRequested: true, loadAccomplishmentsBlocking: true);
                           },
                           () => !IsRefreshing && !IsBusy)
                           .ObservesProperty(() => IsRefreshing)
                           .ObservesProperty(() => IsBusy));
            }
        }

        /// <summary>
        /// Calls Destroy on each entry model currently in ChristmasSongs, and returns at once if
        /// the list was never loaded.
        /// </summary>
        public void Destroy()
        {
            if (ChristmasSongs == null)
            {
                return;
            }

            foreach (var entryModel in ChristmasSongs)
            {
                entryModel.Destroy();
            }
        }
    }
}
