/*
 * Backs the bottom sheet for a selected song. InitializeAsync takes the SongGroupModel from the
 * navigation parameters and loads the favorite and premium flags side by side. On first appearing
 * it starts the audio preview without awaiting it, fetches accomplishments for all difficulties in
 * one request, and preselects a difficulty. Commands pick a difficulty, toggle the favorite, play
 * or pause the preview, open the selected track through the entry navigator, or open the
 * subscription page. The audio player is created on first play and reused after that. Disappearing
 * or sleeping pauses it, and destroy cancels the token source, whose callback clears the flags and
 * disposes the player.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Resources;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs.Details;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    /// <summary>
    /// the view model for the detail bottom sheet in the browse song.
    /// The detail sheet is visible, when a user has selected a song
    ///
    /// <seealso cref="BrowseSongPageViewModel"/>
    /// </summary>
    public class SongDetailSheetViewModel : BottomPopupViewModelBase, IInitializeAsync, IPageLifecycleAware, IApplicationLifecycleAware
    {
        /// <summary>
        /// Lets the preview start only on the first OnAppearing; later appearances just refresh
        /// accomplishments.
        /// </summary>
        private bool _isFirstAppearing = true;
        private readonly IWebRequestManager _webRequestManager;
        private readonly IFavoritesGroupManager _favoritesGroupManager;
        /// <summary>
        /// Its token has a callback registered in the constructor, and SafeDestroyAsync triggers
        /// that callback by cancelling.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IEntryNavigator _entryNavigator;
        private readonly IFileDownloadManager _fileDownloadManager;
        private readonly IAudioPlayerProvider _audioPlayerProvider;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;

        /// <summary>
        /// Callers must pass a SongGroupModel under this key, or InitializeAsync logs an error and
        /// navigates back.
        /// </summary>
        public const string SelectedSongNavigationParam = "SelectedSongNavigationParam";

        private SongGroupModel _song;

        public SongGroupModel Song
        {
            get => _song;
            private set => SetProperty(ref _song, value);
        }

        /// <summary>
        /// Created lazily by PlaySongAsync on the first play, reused after that, and disposed by
        /// the cancellation callback.
        /// </summary>
        private IAudioPlayer _audioPlayer;

        private bool _isDownloadingAudio;

        public bool IsDownloadingAudio
        {
            get => _isDownloadingAudio;
            private set => SetProperty(ref _isDownloadingAudio, value);
        }

        private bool _isListeningAudio;

        public bool IsListeningAudio
        {
            get => _isListeningAudio;
            private set => SetProperty(ref _isListeningAudio, value);
        }

        private bool _isFavorite;

        public bool IsFavorite
        {
            get => _isFavorite;
            private set => SetProperty(ref _isFavorite, value);
        }

        private ICommand _selectDifficultyCommand;

        /// <summary>
        /// The command is built on first access and cached in the backing field.
        /// </summary>
        public ICommand SelectDifficultyCommand => _selectDifficultyCommand ?? (_selectDifficultyCommand = new BusinessAwareDelegateCommand<GeneralTrackGroupEntryModel>(this,
            GetCommandName(), difficulty =>
            {
                // Tapping the difficulty that is already selected does nothing.
                if (difficulty.IsSelected) return;

                // After this loop, only the entry equal to the chosen difficulty is selected.
                foreach (var song in _song.Difficulties)
                {
                    song.IsSelected = song == difficulty;
                }

                // IsValid depends on the selection, so the view must be told it changed.
                RaisePropertyChanged(nameof(IsValid));
            }
        ));

        private ICommand _playCommand;

        public ICommand PlayCommand => _playCommand ?? (_playCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            // Single throws unless exactly one difficulty is selected, which
            // SelectDifficultyCommand keeps true once a choice is made.
            var selected = Song.Difficulties.Single(x => x.IsSelected);
            var result = _entryNavigator.GetMainPage(selected, this);

            await NavigateWithBackAwareAsync(result.Page, result.NavigationParameters).ConfigureAwait(false);
        }));

        private ICommand _setFavoriteCommand;

        public ICommand SetFavoriteCommand => _setFavoriteCommand ?? (_setFavoriteCommand =
            new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
            {
                // The flag is flipped only after the manager call returns, so a failing call
                // leaves IsFavorite as it was.
                if (IsFavorite)
                {
                    await _favoritesGroupManager.RemoveFavoriteSongAsync(Song.Id, this).ConfigureAwait(true);
                }
                else
                {
                    await _favoritesGroupManager.AddFavoriteSongAsync(Song.Id, this).ConfigureAwait(true);
                }

                IsFavorite = !_isFavorite;
            }));


        private ICommand _playPauseSongCommand;

        public ICommand PlayPauseSongCommand => _playPauseSongCommand ?? (_playPauseSongCommand =
            new TrackableDelegateCommand(this, GetCommandName(), async () =>
            {
                // The listening flag decides the toggle, so a tap while the audio is still
                // downloading starts another PlaySongAsync, which returns early while the
                // audio is downloading or playing.
                if (_isListeningAudio)
                {
                    PauseSong();
                }
                else
                {
                    await PlaySongAsync().ConfigureAwait(true);
                }
            }));

        /// <summary>
        /// True once any difficulty is selected; false while Song or its difficulties are null.
        /// </summary>
        public bool IsValid => Song?.Difficulties?.FirstOrDefault(x => x.IsSelected) != null;

        public SongDetailSheetViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IWebRequestManager webRequestManager,
            IFavoritesGroupManager favoritesGroupManager, IEntryNavigator entryNavigator, IAudioPlayerProvider audioPlayerProvider, IFileDownloadManager fileDownloadManager,
            IEnvironmentProvider environmentProvider, ISubscriptionsStateManager subscriptionsStateManager) : base(navigationService, pageDialogService, deviceService,
            behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _webRequestManager = webRequestManager;
            _favoritesGroupManager = favoritesGroupManager;
            _entryNavigator = entryNavigator;
            _audioPlayerProvider = audioPlayerProvider;
            _fileDownloadManager = fileDownloadManager;
            _subscriptionsStateManager = subscriptionsStateManager;
            // The callback runs when SafeDestroyAsync cancels. It sets both flags false and
            // disposes whatever player exists then.
            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationTokenSource.Token.Register(() =>
            {
                IsDownloadingAudio = false;
                IsListeningAudio = false;
                _audioPlayer.QuietDispose();
            });
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // With no song parameter, the sheet logs, goes back, and leaves Song null.
            if (!parameters.TryGetValue(SelectedSongNavigationParam, out SongGroupModel song))
            {
                Logger.Error(new SelectedSongNotFoundException("can't  get song from navigation param. should not happened"),
                    "can't  get song from navigation param. should not happened");
                await DefaultGoBackAsync().ConfigureAwait(true);
                return;
            }

            Song = song;

            // Both requests start before either one is awaited, so they run at the same time.
            // Reading Result after WhenAll doesn't block.
            var favoriteTask = _favoritesGroupManager.IsSongFavoriteAsync(song.Id, this);
            var userPremiumTask = _subscriptionsStateManager.IsUserPremiumAsync(this);
            await Task.WhenAll(favoriteTask, userPremiumTask).ConfigureAwait(true);

            IsFavorite = favoriteTask.Result;
            IsUserPremium = userPremiumTask.Result;
        }

        // when the user clicks to play button,  and then clicked on play button again when the audio
        // is still downloading, the audio would play once the downloading is done. even when the bottom sheet
        // is closed already. so we must cancel downloading when the bottom sheet is closed
        protected override Task SafeDestroyAsync()
        {
            // Cancelling runs the callback registered in the constructor before the selections are
            // cleared.
            _cancellationTokenSource.QuietCancelAndDispose();

            // The difficulty models came in through the navigation parameters, so clearing the
            // selection keeps it from going back to whoever passed them.
            if (_song?.Difficulties != null)
            foreach (var song in _song.Difficulties)
            {
                song.IsSelected = false;
            }

            return base.SafeDestroyAsync();
        }

        public async void OnAppearing()
        {
            if (_isFirstAppearing)
            {
                _isFirstAppearing = false;
                // This is not awaited, so playback starts alongside the accomplishments request.
                // PlaySongAsync handles its own errors.
                PlaySongAsync(); // let it running, no awaiting needed
            }

            await LoadAccomplishmentsAsync().ConfigureAwait(false);

            // Stops when there are no difficulties or one is already selected, which keeps a
            // selection made earlier when the sheet appears again.
            if (_song?.Difficulties == null || _song.Difficulties.Count == 0 || _song.Difficulties.FirstOrDefault(x => x.IsSelected) != null)
            {
                return;
            }

            // Picks the first difficulty with no stars or no accomplishment, or else the last one.
            // For example, stars [3, 0, 2] select the second and [3, 2, 1] select the third.
            var toSelect = _song.Difficulties.FirstOrDefault(x => x.Accomplishment == null || x.Accomplishment.NumberOfStars == 0)
                           ?? _song.Difficulties.Last();
            SelectDifficultyCommand.Execute(toSelect);
        }

        public void OnDisappearing()
        {
            PauseSong();
        }

        #region functions

        /// <summary>
        /// updates the backing model of the current selected song group model.
        /// Sends a batch request which is content set via the changing of the Song property
        /// </summary>
        private async Task LoadAccomplishmentsAsync()
        {
            // Every difficulty's id goes into one batch request, and an empty list skips the
            // request entirely.
            var ids = Song?.Difficulties?.Select(x => x.Id).ToList();
            if (ids == null || ids.Count == 0) return;

            // Failures go to the default handlers with a localized message key and a log text
            // listing the ids. The default busy handling is removed for this fetch.
            var result = await _webRequestManager.FetchUncached(this, (client, cancellationToken)
                    => client.GetGeneralTrackIdsWithAccomplishmentsAsync(ids, cancellationToken))
                .WithDefaultFailureHandlers(this, nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage),
                $"Something went wrong getting accomplishments for general track from ids {String.Join(',', ids)}")
                .RemoveDefaultBusyHandling()
                .FetchAsync().ConfigureAwait(false);

            var models = result.Value;
            // A null or empty result leaves all difficulties unchanged.
            if (models == null || models.Count == 0) return;

            foreach (var accomplishment in models)
            {
                // Matches by GeneralTrackId, skips results with no matching difficulty, and
                // updates only the first match.
                Song.Difficulties.FirstOrDefault(x =>
                        x.Id == accomplishment.GeneralTrackId)
                    ?.SetOrUpdateResult(accomplishment.Accomplishment, accomplishment.PersonalHighscore);
            }
        }

        /// <summary>
        /// Nothing happens on resume, so playback paused by OnSleep stays paused.
        /// </summary>
        public void OnResume() { }

        public void OnSleep()
        {
            PauseSong();
        }

        /// <summary>
        /// starts to play the song on the current selected General track if audio  url is not null
        /// </summary>
        /// <returns></returns>
        private async Task PlaySongAsync()
        {
            // This check sits outside the try, so returning here doesn't run the finally block and
            // leaves the ongoing download's flags alone.
            if (IsDownloadingAudio)
                return;
            try
            {
                if (String.IsNullOrWhiteSpace(Song?.AudioUrl) || IsListeningAudio)
                {
                    return;
                }

                // The audio is downloaded only for the first play. Later plays reuse the same
                // player and its content.
                if (_audioPlayer == null)
                {
                    IsDownloadingAudio = true;
                    IsListeningAudio = false;

                    var audioContent = await _fileDownloadManager.DownloadFileFromUrlAsync(_song.AudioUrl, RequestsCancellationToken).ConfigureAwait(false);
                    _audioPlayer = _audioPlayerProvider.CreateMusicPlayer(1, 1, audioContent);
                    _audioPlayer.ActivateAudioSession();
                }

                IsDownloadingAudio = false;
                IsListeningAudio = true;
                double? timeBetween = null;
                // When the player reports a device time, playback is scheduled 0.1 after it; a
                // device time of 5.0 gives 5.1. Otherwise null is passed.
                if (_audioPlayer.GetDeviceCurrentTime() is { } deviceTime)
                {
                    timeBetween = 0.1 + deviceTime;
                }
                // When PlayAsync returns or throws, the finally block below clears both flags.
                await _audioPlayer.PlayAsync(timeBetween, RequestsCancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            { }
            catch (Exception e)
            {
                // Other failures, download errors included, are logged and not rethrown, so the
                // unawaited call in OnAppearing never surfaces them.
                Logger.Error(e, "error when playing music");
            }
            finally
            {
                IsDownloadingAudio = false;
                IsListeningAudio = false;
            }
        }

        /// <summary>
        /// The player is kept, not disposed, so the next play reuses the downloaded audio. It also
        /// works before any player exists.
        /// </summary>
        private void PauseSong()
        {
            _audioPlayer?.Pause();
            IsListeningAudio = false;
        }

        #endregion


        private ICommand _openSubscriptionPageCommand;
        /// <summary>
        /// Opens the subscription page by its registered page name.
        /// </summary>
        public ICommand OpenSubscriptionPageCommand => _openSubscriptionPageCommand ?? (_openSubscriptionPageCommand = new BusinessAwareDelegateCommand(this, GetCommandName(),
            () => NavigateWithBackAwareAsync("SimpleSubscriptionPage")));

        private bool _isUserPremium;
        public bool IsUserPremium
        {
            get => _isUserPremium;
            private set => SetProperty(ref _isUserPremium, value);
        }

        /// <summary>
        /// Created only as the logged exception when the song parameter is missing in
        /// InitializeAsync; it is never thrown.
        /// </summary>
        private class SelectedSongNotFoundException : Exception
        {
            public SelectedSongNotFoundException(string message) : base(message)
            { }
        }
    }
}
