/*
 * Runs a violin tuner tab. It checks microphone permission and starts a ChromaticTuner when the
 * page appears, resumes or is navigated to, and stops and disposes it when the page disappears,
 * sleeps, is left or is destroyed. When the user picks a string through the ChangeNoteCommand
 * handed to the view, the current tuner is stopped, the string's reference sound is played, and
 * after a fixed wait the tuner is recreated for that MIDI note. Creation and teardown of the tuner
 * are serialized by _loadLock, and _stopGeneration lets a stop cancel a start that is still
 * waiting on the permission check. Pitch results are copied into bound properties and forwarded to
 * DrawLineCommand.
 */
using System.Windows.Input;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.AppSettings.UserSettings;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.PubSubEventManagement.EventTypes;
using Welrito.Mobile.Settings;
using Welrito.Mobile.CustomControls.Tuner;
using Welrito.Mobile.Tuner;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Violin;
using Prism.Events;
using Prism.Navigation;

namespace Welrito.Mobile.ViewModels.TabbedPage.Tuner
{
    public class TunerViolinViewViewModel : TabViewModel
    {
        /// <summary>
        /// How long TunerCommandAction waits after starting the reference sound before it activates
        /// the tuner. The wait uses _cancellationTokenSource, so a stop during the wait abandons
        /// the note change.
        /// </summary>
        public static readonly TimeSpan TunerSoundPlaybackDuration = TimeSpan.FromMilliseconds(2500);

        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly IMicrophoneInterface _microphoneInterface;
        private readonly InstrumentModel _currentInstrument;
        private readonly IAppSoundPlayer _appSoundPlayer;
        private readonly ITaskDelayer _taskDelayer;
        private readonly IPubSubEventManager _pubSubEventManager;

        /// <summary>
        /// Null while stopped. It is only assigned inside _loadLock, by ActivateTuner, and only
        /// cleared inside the same lock, by StopAndDisposeTunerAsync.
        /// </summary>
        private ChromaticTuner _tuner;
        /// <summary>
        /// Null until a string is chosen. While it is null, ActivateTuner creates nothing, so a
        /// start on first appearance only updates the permission hint.
        /// </summary>
        private ViolinTunerConfig _selectedViolinTuner;
        private string _tunerText;
        /// <summary>
        /// Once true, StartTunerAsync skips the permission status check. It is set after a granted
        /// start or by the navigation parameter in SafeOnNavigatedTo.
        /// </summary>
        private bool _micAccessCheckedAndGranted;
        /// <summary>
        /// Counts stop requests. For example, a start reads 3, a stop runs during its awaited check
        /// and makes it 4, and the start then returns without activating.
        /// </summary>
        private int _stopGeneration;
        private int _pitchValue;
        private double _playedHz;
        private double _tunerDeviation;
        private ICommand _initCommand;
        private ICommand _drawLineCommand;
        private bool _isPermissionHintVisible;
        private ICommand _triggerMicPermissionCommand;
        private ICommand _helpCommand;

        private readonly AsyncMutex _loadLock = new AsyncMutex();
        /// <summary>
        /// Replaced on every note change and cancelled and disposed by each stop. Cancelling it
        /// interrupts the post-playback delay.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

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

        public ICommand InitCommand
        {
            get => _initCommand;
            set
            {
                // A new non-null command assigned by the view is executed at once, so the control
                // immediately receives the ChangeNoteCommand and the currently selected note.
                if (SetProperty(ref _initCommand, value) &&
                    value != null)
                {
                    value.Execute(CreateViolinTunerCommandParameter(_currentInstrument, _selectedViolinTuner));
                }
            }
        }

        public ICommand DrawLineCommand
        {
            get => _drawLineCommand;
            set => SetProperty(ref _drawLineCommand, value);
        }

        /// <summary>
        /// Whether the "microphone permission required" hint banner is shown.
        /// </summary>
        public bool IsPermissionHintVisible
        {
            get => _isPermissionHintVisible;
            private set => SetProperty(ref _isPermissionHintVisible, value);
        }

        public ICommand TriggerMicPermissionCommand => _triggerMicPermissionCommand ?? (_triggerMicPermissionCommand = new TrackableDelegateCommand(this,
            GetCommandName(nameof(TriggerMicPermissionCommand)),
            async () =>
            {
                // The hint is hidden and a request notification is published before prompting.
                // StartTunerAsync's finally block later publishes false to clear it.
                IsPermissionHintVisible = false;
                _pubSubEventManager.PublishEvent<MicrophoneRequestNotificationEvent, bool>(true);

                try
                {
                    var granted = await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false);
                    if (!granted)
                    {
                        await _microphonePermissionManager.StartRequestPermissionFlowAsync().ConfigureAwait(false);

                        // Permission is re-checked after the request flow, because the flow may
                        // end without a grant. Only then is the hint shown again.
                        granted = await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false);
                        if (!granted)
                        {
                            IsPermissionHintVisible = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                        "Something went wrong starting the tuner.", e);
                }
            }));

        public ICommand HelpCommand => _helpCommand ?? (_helpCommand = new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(HelpCommand)),
            () => NavigateAsync("ViolinTunerHelpSheet", null, null, true)));

        public TunerViolinViewViewModel(BaseServicesProvider baseServicesProvider,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMicrophonePermissionManager microphonePermissionManager, IMicrophoneInterface microphoneInterface,
            IUserSettingsManager userSettingsManager, IAppSoundPlayer appSoundPlayer, ITaskDelayer taskDelayer, IPubSubEventManager pubSubEventManager) : base(baseServicesProvider, currentInstrumentHelper, NLog.LogManager.GetCurrentClassLogger())
        {
            _microphonePermissionManager = microphonePermissionManager;
            _microphoneInterface = microphoneInterface;
            _appSoundPlayer = appSoundPlayer;
            _taskDelayer = taskDelayer;
            _pubSubEventManager = pubSubEventManager;
            // Lets the permission manager show its request flow through this view model's
            // navigation.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = NavigateAsync;

            Title = ResxHelper.Localize("TuneCalibrationPageTitle");

            // The instrument is read once here and reused for every tuner this view model creates.
            _currentInstrument = currentInstrumentHelper.GetCurrentCachedInstrument();
            PitchValue = userSettingsManager.CreateModel().PersistentUserSettings.Tune;
        }

        protected override Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            // Any tuner from an earlier visit is stopped first. A granted flag in the navigation
            // parameters then lets the start skip the status check.
            await StopAndDisposeTunerAsync().ConfigureAwait(false);

            if (parameters.TryGetValue("MicrophonePermissionWasGrantedNavParam", out bool wasGranted) && wasGranted)
            {
                _micAccessCheckedAndGranted = true;
            }

            await StartTunerAsync().ConfigureAwait(false);
        }

        protected override async void SafeOnNavigatedFrom(INavigationParameters parameters)
        {
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        public override async void OnAppearing()
        {
            // Starting twice does no harm: ActivateTuner returns early while a tuner exists, and
            // StartTunerAsync catches its own exceptions inside this async void handler.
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

            // The token source is cancelled once more after teardown, so no note-change delay
            // outlives the view model.
            _cancellationTokenSource.QuietCancelAndDispose();
        }

        // This may get called without microphone permission, if user has it denied.
        private async Task StartTunerAsync()
        {
            try
            {
                // The generation is captured before the awaited check, so a stop requested
                // meanwhile can be detected afterwards.
                var generation = Volatile.Read(ref _stopGeneration);
                var hasGranted = _micAccessCheckedAndGranted;
                if (!hasGranted)
                {
                    hasGranted = await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false);
                }

                // A stop requested while the status check was pending wins over this start.
                if (generation != Volatile.Read(ref _stopGeneration))
                {
                    return;
                }

                if (!hasGranted)
                {
                    IsPermissionHintVisible = true;
                }
                else
                {
                    IsPermissionHintVisible = false;
                    ActivateTuner(_currentInstrument, _selectedViolinTuner);
                    // The grant is cached even when ActivateTuner created nothing because no
                    // string was selected.
                    _micAccessCheckedAndGranted = true;
                }
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                    "Something went wrong starting the tuner.", e);
            }
            finally
            {
                // This runs on every outcome, including the early return, so the request
                // notification never stays raised.
                _pubSubEventManager.PublishEvent<MicrophoneRequestNotificationEvent, bool>(false);
            }
        }

        private Task StopAndDisposeTunerAsync()
        {
            // The counter is incremented before waiting for the lock, so pending starts see the
            // stop even while the lock is held elsewhere.
            Interlocked.Increment(ref _stopGeneration);
            return _loadLock.LockAsync(async () =>
            {
                // Cancelling here ends a running post-playback delay with TaskCanceledException.
                // If a stop disposes the source before the delay takes its token, reading Token
                // raises ObjectDisposedException instead; TunerCommandAction swallows both.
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
                    // The handler is detached before stopping, so results arriving during shutdown
                    // no longer update the bound properties.
                    _tuner.ResultReceived -= PitchResultReceived;
                    await _tuner.StopAsync().ConfigureAwait(false);
                    await _tuner.QuietDisposeAsync().ConfigureAwait(false);
                    _tuner = null;
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Something went wrong stopping the tuner.");
                }
            }, false, CancellationToken.None);
        }

        private async Task TunerCommandAction(InstrumentModel instrument, ViolinTunerConfig violinTunerConfig)
        {
            // A null selection is logged and ignored, leaving the current tuner state untouched.
            if (violinTunerConfig == null)
            {
                Logger.Error(new InvalidChangeNoteCommandArgumentException("ChangeNoteCommand was called with an empty target midiNote"),
                    "ChangeNoteCommand was called with an empty target midiNote");
                return;
            }

            try
            {
                // Continuations stay on the captured context because the following steps execute a
                // view command and play sound.
                await StopAndDisposeTunerAsync().ConfigureAwait(true);

                // Re-executing InitCommand pushes the newly selected MIDI note to the control
                // before playback begins.
                InitCommand.Execute(CreateViolinTunerCommandParameter(instrument, violinTunerConfig));

                // A fresh source is needed because the stop just above disposed the previous one.
                _cancellationTokenSource = new CancellationTokenSource();
                await _appSoundPlayer.PlayAsync(violinTunerConfig.SoundSource).ConfigureAwait(true);
                await _taskDelayer.DelayAsync(TunerSoundPlaybackDuration, _cancellationTokenSource.Token).ConfigureAwait(true);

                // This is reached only if the full playback delay elapsed without a stop.
                ActivateTuner(instrument, violinTunerConfig);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (TaskCanceledException)
            {
            }
        }

        private void ActivateTuner(InstrumentModel instrument, ViolinTunerConfig violinTunerConfig)
        {
            // The selection is stored outside the lock, so later starts from lifecycle events
            // reuse this string even when no tuner is created now.
            _selectedViolinTuner = violinTunerConfig;
            _loadLock.Lock(() =>
            {
                // Nothing happens while a tuner is already running or no string is selected, which
                // keeps repeated starts idempotent.
                if (_tuner != null || violinTunerConfig == null)
                {
                    return;
                }

                try
                {
                    InitCommand.Execute(CreateViolinTunerCommandParameter(_currentInstrument, violinTunerConfig));

                    // The reference pitch from user settings, the instrument and the target MIDI
                    // note configure the tuner. Both boolean flags are passed as true.
                    _tuner = new ChromaticTuner(_microphoneInterface, PitchValue, instrument, violinTunerConfig.MidiNote, true, true);
                    _tuner.ResultReceived += PitchResultReceived;
                    _tuner.Start();
                }
                catch (Exception ex)
                {
                    HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                        "Something went wrong starting the tuner.", ex);
                }
            });
        }

        private ViolinTunerInitializeCommandParameter CreateViolinTunerCommandParameter(InstrumentModel instrument, ViolinTunerConfig violinTunerConfig)
        {
            // The ChangeNoteCommand closure captures the given instrument, so every note chosen in
            // the view is routed to TunerCommandAction. MidiNote is null when no configuration is
            // given.
            return new ViolinTunerInitializeCommandParameter
            {
                ChangeNoteCommand = new TrackableDelegateCommand<ViolinTunerConfig>(this, "ChangeNoteCommand", config => TunerCommandAction(instrument, config)),
                ChangingNoteAllowed = true,
                Hidecontinue = true,
                MidiNote = violinTunerConfig?.MidiNote
            };
        }

        /// <summary>
        /// Copies each result into the bound properties. The percentage deviation is forwarded only
        /// if the view has supplied a DrawLineCommand.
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
