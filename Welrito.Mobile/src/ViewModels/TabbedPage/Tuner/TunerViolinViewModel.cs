/*
 * Runs a violin tuner that listens for one selected string's midi note and draws its deviation
 * through commands bound by the view. The view hands over InitCommand, which runs immediately with
 * a parameter carrying ChangeNoteCommand. Choosing a note stops the tuner, re-initialises the
 * view, plays the note's reference sound, waits TunerSoundPlaybackDuration, and then activates a
 * tuner for that note. Starting and stopping follow the page lifecycle, including navigation to
 * and from. They share _tuner under _loadLock and use a stop counter that lets a stop cancel a
 * start still awaiting the permission check.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.Tuner;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Settings;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tuner;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Violin;

namespace Welrito.Mobile.ViewModels.TabbedPage.Tuner
{
    public class TunerViolinViewModel : TabViewModel
    {
        /// <summary>
        /// Time between starting the reference sound and reactivating the tuner for the chosen
        /// note.
        /// </summary>
        public static readonly TimeSpan TunerSoundPlaybackDuration = TimeSpan.FromMilliseconds(2500);
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly IMicrophoneInterface _microphoneInterface;
        /// <summary>
        /// Cached at construction and used for every tuner this instance creates.
        /// </summary>
        private readonly InstrumentModel _currentInstrument;
        private readonly IAppSoundPlayer _appSoundPlayer;
        private readonly ITaskDelayer _taskDelayer;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly AsyncMutex _loadLock = new AsyncMutex();
        private ChromaticTuner _tuner;
        /// <summary>
        /// Null until a ChangeNoteCommand supplies a config, and while null ActivateTuner creates
        /// no tuner. Stop uses it to halt that note's reference sound.
        /// </summary>
        private ViolinTunerConfig _selectedViolinTuner;
        private string _tunerText;
        private bool _micAccessCheckedAndGranted;
        /// <summary>
        /// Bumped by every stop. StartTunerAsync compares it before and after its permission await
        /// and gives up if it changed.
        /// </summary>
        private int _stopGeneration;
        private int _pitchValue;
        private double _playedHz;
        private double _tunerDeviation;
        private ICommand _initCommand;
        private ICommand _drawLineCommand;
        /// <summary>
        /// Guards the post-sound delay in ChangeNoteCommand. Stop cancels and disposes it, and a
        /// fresh source is created for each note change.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private bool _isPermissionHintVisible;
        private ICommand _triggerMicPermissionCommand;
        private ICommand _helpCommand;

        public string TunerText
        {
            get => _tunerText;
            set => SetProperty(ref _tunerText, value);
        }

        public int PitchValue
        {
            get => _pitchValue;
            set => SetProperty(ref _pitchValue, value);
        }

        public double PlayedHz
        {
            get => _playedHz;
            set => SetProperty(ref _playedHz, value);
        }

        public double TunerDeviation
        {
            get => _tunerDeviation;
            set => SetProperty(ref _tunerDeviation, value);
        }

        /// <summary>
        /// When SetProperty reports a new non-null command, it is executed at once, so the view
        /// control is initialised as soon as it binds. MidiNote is null until a note has been
        /// selected.
        /// </summary>
        public ICommand InitCommand
        {
            get => _initCommand;
            set
            {
                if (SetProperty(ref _initCommand, value) && value != null)
                {
                    value.Execute(CreateViolinTunerCommandParameter(_currentInstrument, _selectedViolinTuner));
                }
            }
        }

        /// <summary>
        /// Set by the view and executed with the percentage deviation on each pitch result.
        /// </summary>
        public ICommand DrawLineCommand
        {
            get => _drawLineCommand;
            set => SetProperty(ref _drawLineCommand, value);
        }

        public bool IsPermissionHintVisible
        {
            get => _isPermissionHintVisible;
            private set => SetProperty(ref _isPermissionHintVisible, value);
        }

        /// <summary>
        /// Hides the hint and publishes true, then requests permission and shows the hint again if
        /// it is still missing. On an exception, the error is reported and the hint stays hidden.
        /// </summary>
        public ICommand TriggerMicPermissionCommand => _triggerMicPermissionCommand ?? (_triggerMicPermissionCommand = new TrackableDelegateCommand(this, GetCommandName(nameof(TriggerMicPermissionCommand)), async () =>
        {
            IsPermissionHintVisible = false;
            _pubSubEventManager.PublishEvent<MicrophoneRequestNotificationEvent, bool>(true);
            try
            {
                if (!await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
                {
                    await _microphonePermissionManager.StartRequestPermissionFlowAsync(false).ConfigureAwait(false);
                    if (!await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
                    {
                        IsPermissionHintVisible = true;
                    }
                }
            }
            catch (Exception innerEx)
            {
                HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", innerEx);
            }
        }));

        public ICommand HelpCommand => _helpCommand ?? (_helpCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(HelpCommand)), () => NavigateAsync("ViolinTunerHelpSheet", null, null, true)));

        public TunerViolinViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, ICurrentInstrumentHelper currentInstrumentHelper, IMainThreadService mainThreadService, IMicrophonePermissionManager microphonePermissionManager, IMicrophoneInterface microphoneInterface, IUserSettingsManager userSettingsManager, IAppSoundPlayer appSoundPlayer, ITaskDelayer taskDelayer, IPubSubEventManager pubSubEventManager, IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, currentInstrumentHelper, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _microphonePermissionManager = microphonePermissionManager;
            _microphoneInterface = microphoneInterface;
            _appSoundPlayer = appSoundPlayer;
            _taskDelayer = taskDelayer;
            _pubSubEventManager = pubSubEventManager;
            // Permission request pages are shown through this view model's navigation.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = page => NavigateAsync(page);

            Title = ResxHelper.Localize("TuneCalibrationPageTitle");

            _currentInstrument = currentInstrumentHelper.GetCurrentCachedInstrument();
            PitchValue = userSettingsManager.CreateModel().PersistentUserSettings.Tune;
        }

        protected override Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stops first, so each arrival starts from a clean state. A granted parameter only sets
        /// the flag, and StartTunerAsync does the activation. There is no IsActive check on this
        /// page.
        /// </summary>
        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
            if (parameters.TryGetValue<bool>("MicrophonePermissionWasGrantedNavParam",
                    out var microphonePermissionWasGranted) && microphonePermissionWasGranted)
            {
                _micAccessCheckedAndGranted = true;
            }

            await StartTunerAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Leaving by navigation also stops the tuner and the reference sound.
        /// </summary>
        protected override async void SafeOnNavigatedFrom(INavigationParameters parameters)
        {
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        public override async void OnAppearing()
		{
            await StartTunerAsync();
        }

        public override async void SafeOnResume()
		{
            await StartTunerAsync();
        }

        public override async void OnDisappearing()
		{
            await StopAndDisposeTunerAsync();
        }

        public override async void SafeOnSleep()
		{
            await StopAndDisposeTunerAsync();
        }

        protected override async Task SafeDestroyAsync()
		{
            await base.SafeDestroyAsync().ConfigureAwait(false);
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
            // Runs after the stop, covering any source created by a note change that started
            // later.
            _cancellationTokenSource.QuietCancelAndDispose();
        }

        private async Task StartTunerAsync()
		{
			try
			{
				// Snapshot taken before the await so that a stop during the check cancels this
				// start.
				var generation = Volatile.Read(ref _stopGeneration);
				if (!_micAccessCheckedAndGranted && !await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
				{
					IsPermissionHintVisible = true;
                    return;
				}
				// A stop requested while the status check was pending wins over this start.
				if (generation != Volatile.Read(ref _stopGeneration))
				{
					return;
				}
                IsPermissionHintVisible = false;
                // With no note selected, nothing is created, yet the hint is hidden and false is
                // still published.
                ActivateTuner(_currentInstrument, _selectedViolinTuner);
				_micAccessCheckedAndGranted = true;
			}
			catch (Exception innerEx)
			{
				HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", innerEx);
			}

            _pubSubEventManager.PublishEvent<MicrophoneRequestNotificationEvent, bool>(false);
        }

		private Task StopAndDisposeTunerAsync()
		{
			// Incremented before taking the lock, so a start paused in its permission check
			// notices the stop at once.
			Interlocked.Increment(ref _stopGeneration);
			return _loadLock.LockAsync(async () =>
			{
				// Cancels a pending note-change delay so that the change cannot reactivate the
				// tuner after this stop. It also stops the reference sound.
				_cancellationTokenSource.QuietCancelAndDispose();
				if (_selectedViolinTuner != null)
				{
					_appSoundPlayer.Stop(_selectedViolinTuner.SoundSource);
				}

				if (_tuner == null)
				{
					return;
				}

                try
                {
                    // Unsubscribed before stopping, so results arriving during shutdown are
                    // dropped.
                    _tuner.ResultReceived -= PitchResultReceived;
                    await _tuner.StopAsync().ConfigureAwait(false);
                    await _tuner.QuietDisposeAsync().ConfigureAwait(false);
                    // Cleared only when stop and dispose succeed; otherwise the failure is only
                    // logged.
                    _tuner = null;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Something went wrong stopping the tuner.");
                }
            });
		}

		private void ActivateTuner(InstrumentModel instrument, ViolinTunerConfig violinTunerConfig)
		{
			// Recorded before the lock, so the selection sticks even when the lock body returns
			// early.
			_selectedViolinTuner = violinTunerConfig;
			_loadLock.Lock(() =>
			{
				// An existing tuner is kept, and a null config means there is no target note to
				// listen for.
				if (_tuner != null || violinTunerConfig == null)
				{
					return;
				}

				try
				{
					// Re-initialises the view for this note before listening starts.
					InitCommand.Execute(CreateViolinTunerCommandParameter(_currentInstrument, violinTunerConfig));

					// Unlike the chromatic screen, this tuner targets the config's midi note and
					// passes true for both flags.
					_tuner = new ChromaticTuner(_microphoneInterface, PitchValue, instrument, violinTunerConfig.MidiNote, true, true);
					_tuner.ResultReceived += PitchResultReceived;

					_tuner.Start();
				}
				catch (Exception innerEx)
				{
					HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", innerEx);
				}
			});
		}

		/// <summary>
		/// Each parameter carries a new ChangeNoteCommand whose closure captures the instrument it
		/// was built with.
		/// </summary>
		private ViolinTunerInitializeCommandParameter CreateViolinTunerCommandParameter(InstrumentModel instrument,
			ViolinTunerConfig violinTunerConfig)
		{
			return new ViolinTunerInitializeCommandParameter
			{
				ChangeNoteCommand = new TrackableDelegateCommand<ViolinTunerConfig>(this, "ChangeNoteCommand", async (config) =>
				{
					if (config != null)
					{
                        try
                        {

                            // ConfigureAwait(true) resumes on the captured context, so the
                            // InitCommand call and the playback that follow continue there.
                            await StopAndDisposeTunerAsync().ConfigureAwait(true);
                            InitCommand.Execute(CreateViolinTunerCommandParameter(instrument, config));

                            // Needed because StopAndDisposeTunerAsync has just disposed the
                            // previous source.
                            _cancellationTokenSource = new CancellationTokenSource();
                            await _appSoundPlayer.PlayAsync(config.SoundSource, false).ConfigureAwait(true);
                            // For example, choosing A stops the tuner, re-initialises the view for
                            // A, plays A's sound, waits 2500 ms, and only then listens for A.
                            await _taskDelayer.DelayAsync(TunerSoundPlaybackDuration, _cancellationTokenSource.Token).ConfigureAwait(true);
                            ActivateTuner(instrument, config);
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        catch (TaskCanceledException)
                        {
                        }
                    }
                    else
					{
						// A null config is only logged; the current tuner and selection stay as
						// they are.
						Logger.Error(
							new InvalidChangeNoteCommandArgumentException(
								"ChangeNoteCommand was called with an empty target midiNote"), "ChangeNoteCommand was called with an empty target midiNote");
                    }
				}),
				ChangingNoteAllowed = true,
				Hidecontinue = true,
				MidiNote = violinTunerConfig?.MidiNote,
			};
		}

		/// <summary>
		/// Copies the result into the bound properties. DrawLineCommand is null-checked because the
		/// view may not have bound it yet.
		/// </summary>
		private void PitchResultReceived(double deviationInCents, double playedHzBasedOnCentDeviation, string noteName, double deviationInPercent)
		{
            TunerText = noteName;
            TunerDeviation = deviationInCents;
            PlayedHz = playedHzBasedOnCentDeviation;
            DrawLineCommand?.Execute(deviationInPercent);
		}
	}
}
