/*
 * Runs a microphone-driven chromatic tuner screen. StartTunerAsync creates a ChromaticTuner when
 * the page appears, the app resumes, or navigation reports that microphone permission was granted.
 * StopAndDisposeTunerAsync tears the tuner down when the page disappears, the app sleeps, or the
 * view model is destroyed. Start and stop share the _tuner field under _loadLock. A stop counter
 * lets a stop that lands during an awaited permission check cancel that pending start. Pitch
 * results are copied into bindable properties, and a command with a hint flag handles a missing
 * microphone permission.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Constants;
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

namespace Welrito.Mobile.ViewModels.TabbedPage.Tuner
{
    public class TunerViewModel : TabViewModel
    {
        private readonly IMicrophoneInterface _microphoneInterface;
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IPubSubEventManager _pubSubEventManager;
        /// <summary>
        /// Serializes creation in ActivateTuner and teardown in StopAndDisposeTunerAsync, so the
        /// two never interleave on _tuner.
        /// </summary>
        private readonly AsyncMutex _loadLock = new AsyncMutex();
        private ChromaticTuner _tuner;
        private int _pitchValue;
        /// <summary>
        /// Once set, StartTunerAsync skips the platform permission query. It is set only after
        /// ActivateTuner has returned.
        /// </summary>
        private bool _micAccessCheckedAndGranted;
        /// <summary>
        /// Bumped by every stop. For example, a start snapshots 3, a disappear during its
        /// permission await bumps the counter to 4, and the start then returns without activating.
        /// </summary>
        private int _stopGeneration;
        private string _tunerText;
        private double _playedHz;
        private double _tunerDeviation;
        private bool _isPermissionHintVisible;
        private ICommand _triggerMicPermissionCommand;
        private ICommand _openTunerCalibrationKnowledgeBaseCommand;

        /// <summary>
        /// Reference pitch read from the user's persistent Tune setting. It is passed only into the
        /// ChromaticTuner constructor, so changing it does not retune a tuner that is already
        /// running.
        /// </summary>
        public int PitchValue
        {
            get => _pitchValue;
            set => SetProperty(ref _pitchValue, value);
        }

        public string TunerText
        {
            get => _tunerText;
            set => SetProperty(ref _tunerText, value);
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

        public bool IsPermissionHintVisible
        {
            get => _isPermissionHintVisible;
            private set => SetProperty(ref _isPermissionHintVisible, value);
        }

        /// <summary>
        /// Hides the hint and publishes true before asking. If the permission is still missing
        /// after the request flow (called with false), or anything throws, the hint is shown again.
        /// The command itself never creates the tuner.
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
                                                                   HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong requesting the microphone permission for tuner start.", innerEx);
                                                                   IsPermissionHintVisible = true;
                                                               }
                                                           }));

        public ICommand OpenTunerCalibrationKnowledgeBaseCommand => _openTunerCalibrationKnowledgeBaseCommand ?? (_openTunerCalibrationKnowledgeBaseCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(OpenTunerCalibrationKnowledgeBaseCommand)),
            () => OpenInBrowserAsync("https://help.example/hc/articles/360017571838")));

        public TunerViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IMicrophoneInterface microphoneInterface, IAuthManager authManager, IMicrophonePermissionManager microphonePermissionManager, IUserSettingsManager userSettingsManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, ICurrentInstrumentHelper currentInstrumentHelper, IPubSubEventManager pubSubEventManager, IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, currentInstrumentHelper, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _microphoneInterface = microphoneInterface;
            _microphonePermissionManager = microphonePermissionManager;
            // Lets the permission manager show its request pages through this view model's
            // navigation.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = page => NavigateAsync(page);
            _currentInstrumentHelper = currentInstrumentHelper;
            _pubSubEventManager = pubSubEventManager;

            // Read once at construction; later settings changes are not picked up here.
            PitchValue = userSettingsManager.CreateModel().PersistentUserSettings.Tune;
        }

        /// <summary>
        /// Appear and resume both start the tuner, while disappear and sleep both stop it.
        /// StartTunerAsync catches its own errors, which matters because these are async void.
        /// </summary>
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

        private async Task StartTunerAsync()
        {
            try
            {
                // Taken before the await so that a stop arriving during the check can be detected
                // afterwards.
                var generation = Volatile.Read(ref _stopGeneration);
                // The cached grant short-circuits the permission query on later appearances.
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
                // ActivateTuner returns early when a tuner already exists, so repeated appear or
                // resume calls reuse it.
                ActivateTuner(_currentInstrumentHelper.GetCurrentCachedInstrument());
                _micAccessCheckedAndGranted = true;
            }
            catch (Exception innerEx)
            {
                HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", innerEx);
            }

            // Reached after activation or a handled error. Both early returns skip it, so false is
            // not published when permission is missing or a stop won.
            _pubSubEventManager.PublishEvent<MicrophoneRequestNotificationEvent, bool>(false);
        }

        private Task StopAndDisposeTunerAsync()
        {
            // Incremented before waiting for the lock, so a start paused in its permission check
            // sees the stop even while the lock is busy.
            Interlocked.Increment(ref _stopGeneration);
            return _loadLock.LockAsync(async () =>
            {
                // A second stop, for example OnDisappearing followed by SafeOnSleep, finds no
                // tuner and does nothing.
                if (_tuner == null)
                {
                    return;
                }

                try
                {
                    // Unsubscribed first so that no late result updates the bound properties
                    // during shutdown.
                    _tuner.ResultReceived -= PitchResultReceived;
                    await _tuner.StopAsync().ConfigureAwait(false);
                    await _tuner.QuietDisposeAsync().ConfigureAwait(false);
                    // Cleared only when both calls succeed. After a logged failure the field keeps
                    // the old instance, and ActivateTuner returns early while it is set.
                    _tuner = null;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Something went wrong stopping the tuner.");
                }
            });
        }

        protected override async Task SafeDestroyAsync()
        {
            // The base teardown runs first, then the tuner is stopped.
            await base.SafeDestroyAsync().ConfigureAwait(false);
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        protected override Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// A true navigation parameter activates the tuner directly and records the grant; anything
        /// else shows the hint. Then, if the tab is active, StartTunerAsync runs. It either finds
        /// the existing tuner, or rechecks permission and clears the hint when access is now
        /// granted.
        /// </summary>
        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.TryGetValue<bool>("MicrophonePermissionWasGrantedNavParam",
                    out var microphonePermissionWasGranted) && microphonePermissionWasGranted)
            {
                try
                {
                    ActivateTuner(_currentInstrumentHelper.GetCurrentCachedInstrument());
                    _micAccessCheckedAndGranted = true;
                }
                catch (Exception innerEx)
                {
                    HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", innerEx);
                }
            }
            else
            {
                IsPermissionHintVisible = true;
            }

            // If we are opening the Tuner tab a second time and didn't leave the page before with dispose,
            // we have to start the tuner again. Otherwise OnResume will trigger this if we left the app in a app-paused state.
            if (IsActive)
            {
                await StartTunerAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs synchronously under the lock. The instrument comes from the current cached
        /// instrument at each call. If Start throws, the error is handled but _tuner stays assigned
        /// and subscribed, so later starts skip creation until a stop clears it.
        /// </summary>
        private void ActivateTuner(InstrumentModel instrument)
        {
            _loadLock.Lock(() =>
            {
                if (_tuner != null)
                {
                    return;
                }

                _tuner = new ChromaticTuner(_microphoneInterface, PitchValue, instrument, null, false, false);
                _tuner.ResultReceived += PitchResultReceived;

                try
                {
                    _tuner.Start();
                }
                catch (Exception innerEx)
                {
                    HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", innerEx);
                }
            });
        }

        /// <summary>
        /// Result handler for the tuner. The percentage deviation is not used by this screen.
        /// </summary>
        private void PitchResultReceived(double deviationInCents, double playedHzBasedOnCentDeviation, string noteName, double deviationInPercent)
        {
            TunerText = noteName;
            TunerDeviation = deviationInCents;
            PlayedHz = playedHzBasedOnCentDeviation;
        }
    }
}
