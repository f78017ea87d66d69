/*
 * Lets the user pick a starting song from a fetched, filtered and shuffled list, plays a preview
 * of the picked song, and records the pick before moving on to the next onboarding page.
 * SetItemsAsync builds the list. SelectItemAsync marks one song and starts playback through
 * PlaySongAsync. ContinueWithSelectionAsync and SkipCommand both end in GoToNextPageAsync, with
 * skip passing null. A CancellationTokenSource field and an AsyncMutex, shared by all selections,
 * let each new selection cancel the previous playback and queue behind it. Playback is stopped
 * when the page disappears or the app goes to sleep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.AudioPlayerLifecycle;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.OnBoardingSongsFetcher;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingSongPageViewModel : OnboardingChoiceViewModelAsyncBase<OnboardingSongModel>, IPageLifecycleAware, IApplicationLifecycleAware
    {
        /// <summary>
        /// Property names under which the chosen song and its on-screen position are tracked.
        /// </summary>
        private const string StartSongParamKey = "StartSong";
        private const string StartSongPositionKey = "StartSongPosition";
        private readonly InstrumentModel _currentInstrument;
        private readonly IOnboardingSongsFetcher _onboardingSongsFetcher;
        private readonly IAudioPlaybackLivecycleManager _audioPlaybackLivecycleManager;
        /// <summary>
        /// Serializes preview runs so that two selections never drive the audio manager at the same
        /// time.
        /// </summary>
        private readonly AsyncMutex _selectedSongMutex = new AsyncMutex();
        private ICommand _skipCommand;
        /// <summary>
        /// Replaced on every selection; the initial instance gives the first Cancel call something
        /// to act on.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Skipping passes null, which is tracked as start song "undecided" with position -1.
        /// </summary>
        public ICommand SkipCommand => _skipCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SkipCommand)), () => GoToNextPageAsync(null));

        public OnboardingSongPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, ICurrentInstrumentHelper currentInstrumentHelper, IOnboardingSongsFetcher onboardingSongsFetcher, IAudioPlaybackLivecycleManager audioPlaybackLivecycleManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            // Read once; its Id is attached to every track entry built in SetItemsAsync.
            _currentInstrument = currentInstrumentHelper.GetCurrentCachedInstrument();
            _onboardingSongsFetcher = onboardingSongsFetcher;
            _audioPlaybackLivecycleManager = audioPlaybackLivecycleManager;
        }

        /// <inheritdoc/>
        public void OnAppearing() { }

        /// <inheritdoc/>
        public void OnDisappearing() => _audioPlaybackLivecycleManager.StopPlayback();

        /// <inheritdoc/>
        public void OnResume() { }

        /// <inheritdoc/>
        public void OnSleep() => _audioPlaybackLivecycleManager.StopPlayback();

        /// <inheritdoc/>
        protected async override Task<IReadOnlyList<OnboardingSongModel>> SetItemsAsync(INavigationParameters navigationParameters)
        {
            // Arrange: Sets up the onboarding song model.
            var songs = (await _onboardingSongsFetcher.GetOnboardingSongsAsync(this).ConfigureAwait(false)).Where(GeneralTrackModel.IsGeneralTrackFromWebValid)
                                                                                                                .Select(generalTrackFromWeb => new GeneralTrackEntryModel(generalTrackFromWeb, _currentInstrument.Id, false))
                                                                                                                .ToList().Shuffle();
            // Invalid tracks are dropped before shuffling, so the index i is each remaining song's
            // display position.
            return songs.Select((song, i) => new OnboardingSongModel(song, i)).ToList();

        }

        /// <inheritdoc/>
        protected override Task SelectItemAsync(OnboardingSongModel selectedSong)
        {
            // Tapping the song that is already selected replays it without touching the selection
            // or IsValid.
            if (selectedSong.IsSelected)
            {
                return PlaySongAsync(selectedSong.Song);
            }
            // Arrange: Mark the relevant song as selected
            foreach (var song in Choices)
            {
                // Single selection: only entries equal to selectedSong stay selected and every
                // other song is cleared.
                song.IsSelected = Equals(song, selectedSong);
            }

            // Assert: Update IsValid State
            RaisePropertyChanged(nameof(IsValid));

            // Play the new song
            return PlaySongAsync(selectedSong.Song);
        }

        /// <inheritdoc/>
        protected override Task ContinueWithSelectionAsync(OnboardingSongModel selectedItem)
        {
            return GoToNextPageAsync(selectedItem);
        }

        /// <summary>
        /// Each call cancels the previous selection's token and creates a new one for this
        /// selection.
        /// </summary>
        private Task PlaySongAsync(GeneralTrackEntryModel selectedSong)
        {
            // Arrange: Cancel previous song
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            // Cancelling this token later stops playback at once, so a newer selection silences
            // the old preview even while the old run still holds the mutex.
            _cancellationTokenSource.Token.Register(() => _audioPlaybackLivecycleManager.StopPlayback());

            async Task PlayAudioAsync()
            {
                try
                {
                    var generalTrack = selectedSong.GeneralTrack;
                    // Set before the cancellation check and the play call; it is cleared either by
                    // the PlayAsync callback or by the finally block.
                    selectedSong.IsDownloadingAudio = true;
                    if (_cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // Act: Play audio
                    await _audioPlaybackLivecycleManager.PlayAsync(
                            soloTrackUrl: generalTrack.SoloTrackUrl,
                            backingTrackUrl: generalTrack.BackingTrackUrl,
                            () =>
                            {
                                // The callback passed to PlayAsync switches the entry from
                                // downloading to listen mode.
                                selectedSong.IsDownloadingAudio = false;
                                selectedSong.ListenModeIsActive = true;
                            })
                        .ConfigureAwait(false);
                }
                catch (OperationCanceledException) { }
                catch (Exception e)
                {
                    // Any other failure is reported through HandleError with a localized message
                    // and the song's Id; cancellation is ignored silently.
                    HandleError(ResxHelper.Localize(nameof(Resources.AppResources.ApplicationAnUnexpectedErrorOccuredMessage)), $"Failed to select current song {selectedSong.Id}", e);
                }
                finally
                {
                    // Resets both flags however the run ends (finished, cancelled or failed), so
                    // the entry does not stay in a downloading or listening state.
                    selectedSong.ListenModeIsActive = false;
                    selectedSong.IsDownloadingAudio = false;
                }
            }
            // The run waits for the mutex with the token created for this selection.
            return _selectedSongMutex.LockAsync(PlayAudioAsync, stayOnSameThread: true, cancellationToken: _cancellationTokenSource.Token);
        }

        private Task GoToNextPageAsync(OnboardingSongModel selectedItem)
        {
            // Track the relevant song to identify the users which started with the same song
            var startSong = selectedItem?.Song?.InternalName ?? selectedItem?.Song?.Title ?? "undecided";
            // startSong above prefers InternalName, then Title, and uses "undecided" when no song
            // was chosen.
            var positionSongSelected = FindSelectedSongIndex(selectedItem);
            BehaviorTracker.SetUserProperties(new Dictionary<string, object>
                                              {
                                                  { StartSongParamKey, startSong },
                                                  { StartSongPositionKey, positionSongSelected }
                                              });

            // Skip and continue both lead to the same page.
            return NavigateAsync("OnboardingGreatChoicePage");
        }

        /// <summary>
        /// A linear search of Choices that returns the index of the first equal entry. A null item
        /// or a null song gives -1, and so does an item that is not found. For example, selecting
        /// the third song shown gives 2.
        /// </summary>
        private int FindSelectedSongIndex(OnboardingSongModel selectedItem)
        {
            if (selectedItem?.Song == null)
            {
                // didn't select a song
                return -1;
            }
            for (var i = 0; i < Choices.Count; ++i)
            {
                if (Equals(Choices[i], selectedItem))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
