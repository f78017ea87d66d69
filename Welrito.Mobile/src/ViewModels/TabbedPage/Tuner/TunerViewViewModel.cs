/*
 * Runs a chromatic tuner on microphone input for a tab and exposes its note name, cent deviation
 * and frequency as bindable properties. Appearing and resuming call StartTunerAsync, which checks
 * microphone permission, shows a hint when it is denied, and otherwise creates and starts the
 * tuner through ActivateTuner. Disappearing, sleeping and destroying call
 * StopAndDisposeTunerAsync. Creation and teardown both run under one lock. A stop counter lets a
 * stop that arrives during the asynchronous permission check cancel that pending start, and the
 * permission command and the navigation return path can also activate the tuner.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Settings;
using Welrito.Mobile.Tuner;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.TabbedPage.Tuner
{
#nullable disable
    public class TunerViewViewModel : TabViewModel
    {
        private readonly IMicrophoneInterface _microphoneInterface;
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IPubSubEventManager _pubSubEventManager;
        /// <summary>
        /// The running tuner, or null when stopped; it is only assigned inside _loadLock callbacks
        /// in ActivateTuner and StopAndDisposeTunerAsync.
        /// </summary>
        private ChromaticTuner _tuner;
        /// <summary>
        /// Serializes tuner creation and teardown so overlapping lifecycle callbacks cannot build
        /// two tuners or dispose one while it is being started.
        /// </summary>
        private readonly AsyncMutex _loadLock = new AsyncMutex();
        /// <summary>
        /// Read only when a ChromaticTuner is constructed, so a change takes effect the next time
        /// the tuner is created.
        /// </summary>
        private int _pitchValue;
        public int PitchValue
        {
            get => _pitchValue;
            set => SetProperty(ref _pitchValue, value);
        }

        /// <summary>
        /// True only after a start left a non-null _tuner; a successful stop resets it, so the next
        /// start checks permission again.
        /// </summary>
        private bool _micAccessCheckedAndGranted = false;
        /// <summary>
        /// Incremented by every stop. A start captures it before awaiting and gives up if the value
        /// changed, for example a start that read 0, then a stop raised it to 1.
        /// </summary>
        private int _stopGeneration;

        private string _tunerText;

        public string TunerText
        {
            get => _tunerText;
            set => SetProperty(ref _tunerText, value);
        }

        private double _playedHz;

        public double PlayedHz
        {
            get => _playedHz;
            set => SetProperty(ref _playedHz, value);
        }

        private double _tunerDeviation;

        public double TunerDeviation
        {
            get => _tunerDeviation;
            set => SetProperty(ref _tunerDeviation, value);
        }

        private bool _isPermissionHintVisible;

        public bool IsPermissionHintVisible
        {
            get => _isPermissionHintVisible;
            private set => SetProperty(ref _isPermissionHintVisible, value);
        }

        private ICommand _triggerMicPermissionCommand;
        public ICommand TriggerMicPermissionCommand => _triggerMicPermissionCommand ?? (_triggerMicPermissionCommand = new TrackableDelegateCommand(TriggerMicPermissionCommandExecuteAsync, this, nameof(TriggerMicPermissionCommand)));
        /// <summary>
        /// Requests permission only when it is not yet granted, then starts the tuner; if anything
        /// throws, the hint is shown again.
        /// </summary>
        private async Task TriggerMicPermissionCommandExecuteAsync()
        {
            try
            {
                if (!await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
                {
                    await _microphonePermissionManager.StartRequestPermissionFlowAsync(false).ConfigureAwait(false);
                }
                IsPermissionHintVisible = false;

                // Signals that a microphone request is in progress; the finally block always
                // publishes false afterwards, including after the early return in the catch.
                _pubSubEventManager.PublishEvent<MicrophoneRequestNotificationEvent, bool>(true);
                // StartTunerAsync checks the status again, so a denied request leads back to a
                // visible hint instead of a tuner.
                await StartTunerAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong requesting the microphone permission for tuner start.", exception, null);
                IsPermissionHintVisible = true;
                return;
            }
            finally
            {
                _pubSubEventManager.PublishEvent<MicrophoneRequestNotificationEvent, bool>(false);
            }
        }

        private ICommand _openTunerCalibrationKnowledgeBaseCommand;
        public ICommand OpenTunerCalibrationKnowledgeBaseCommand => _openTunerCalibrationKnowledgeBaseCommand ?? (_openTunerCalibrationKnowledgeBaseCommand = new BusinessAwareDelegateCommand(OpenTunerCalibrationKnowledgeBaseCommandExecuteAsync, this, nameof(OpenTunerCalibrationKnowledgeBaseCommand)));

        private async Task OpenTunerCalibrationKnowledgeBaseCommandExecuteAsync()
        {
            await OpenInBrowserAsync("https://help.example");
        }

        public TunerViewViewModel(BaseServicesProvider baseServicesProvider,
                                  IMicrophoneInterface microphoneInterface, 
                                  IMicrophonePermissionManager microphonePermissionManager,
                                  IUserSettingsManager userSettingsManager,
                                  ICurrentInstrumentHelper currentInstrumentHelper,
                                  IPubSubEventManager pubSubEventManager) 
            : base(baseServicesProvider, currentInstrumentHelper, LogManager.GetCurrentClassLogger())
        {
            this._microphoneInterface = microphoneInterface;
            this._microphonePermissionManager = microphonePermissionManager;
            // Lets the permission manager drive navigation to its request flow; a granted result
            // can come back through the parameter read in SafeOnNavigatedTo.
            this._microphonePermissionManager.NavigateToRequestPermissionFlowHandler = NavigateAsync;
            this._currentInstrumentHelper = currentInstrumentHelper;
            this._pubSubEventManager = pubSubEventManager;
            // The initial pitch comes from the persisted user settings.
            PitchValue = userSettingsManager.CreateModel()
                                            .PersistentUserSettings
                                            .Tune;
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
        private async Task StartTunerAsync()
        {
            try
            {
                // Captured before the awaited status check so a stop during that wait can be
                // detected afterwards.
                var generation = Volatile.Read(ref _stopGeneration);
                // Once access is confirmed, the permission check is skipped on later appearances
                // and resumes until the tuner is stopped again.
                if (_micAccessCheckedAndGranted == false)
                {
                    if(!await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
                    {
                        // Without permission no tuner is created; the hint stays visible until the
                        // command or navigation grants access.
                        IsPermissionHintVisible = true;
                        return;
                    }

                    // A stop requested while the status check was pending wins over this start.
                    if (generation != Volatile.Read(ref _stopGeneration))
                    {
                        return;
                    }

                    IsPermissionHintVisible = false;
                    // If Start fails, ActivateTuner clears _tuner, so the flag below stays false
                    // and the next appearance tries again.
                    ActivateTuner(_currentInstrumentHelper.GetCurrentCachedInstrument());
                    _micAccessCheckedAndGranted = _tuner != null;
                }
            }
            catch (Exception exception)
            {
                HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", exception, null);
            }
        }
        private Task StopAndDisposeTunerAsync()
        {
            // Incremented before waiting for the lock so that a start paused in its permission
            // check sees the stop even while the lock is held elsewhere.
            Interlocked.Increment(ref _stopGeneration);
            return _loadLock.LockAsync(async () =>
            {
                if (_tuner == null)
                {
                    return;
                }

                try
                {
                    // Unsubscribed first so no pitch result updates the bound properties while the
                    // tuner is stopping.
                    _tuner.ResultReceived -= PitchResultReceived;

                    await _tuner.StopAsync().ConfigureAwait(false);
                    await _tuner.QuietDisposeAsync().ConfigureAwait(false);
                    _tuner = null;
                    _micAccessCheckedAndGranted = false;
                }
                catch (Exception exception)
                {
                    Logger.Error(exception, "Something went wrong stopping the tuner.");
                }
            });
        }
        protected override async Task SafeDestroyAsync()
        {
            // Base teardown runs first, then the tuner is released.
            await base.SafeDestroyAsync().ConfigureAwait(false);
            await StopAndDisposeTunerAsync();
        }
        protected override Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            // Nothing is prepared here; the tuner starts on appearance or navigation.
            return Task.CompletedTask;
        }
        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            // A granted result from the permission flow activates the tuner directly, skipping the
            // status check; any other navigation shows the hint.
            if (parameters.TryGetValue("MicrophonePermissionWasGrantedNavParam", out bool permissionWasGranted) && permissionWasGranted)
            {
                try
                {
                    ActivateTuner(_currentInstrumentHelper.GetCurrentCachedInstrument());
                    _micAccessCheckedAndGranted = _tuner != null;
                }
                catch (Exception exception)
                {
                    HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", exception, null);
                }
            }
            else
            {
                IsPermissionHintVisible = true;
            }

            // When a tuner is already running, StartTunerAsync finds the flag set and does
            // nothing, so this call is harmless.
            if (IsActive)
            {
                await StartTunerAsync();
            }
        }
        private void ActivateTuner(Model.InstrumentModel instrument)
        {
            // use a lock here to prevent that this method is called more than one time in parallel
            _loadLock.Lock(() =>
            {
                // A second or concurrent caller finds the existing tuner and leaves it running.
                if (_tuner != null)
                {
                    return; // already called and started
                }
                
                _tuner = new ChromaticTuner(_microphoneInterface, PitchValue, instrument, forceMinSampleFrequency: null, forceSilenceHandling: false, onlyInstrumentInputMode: false);
                // Subscribed before Start so results delivered immediately after starting are not
                // lost.
                _tuner.ResultReceived += PitchResultReceived;

                try
                {
                    // A failed Start is reported, and the tuner is unsubscribed and cleared.
                    _tuner.Start();
                }
                catch (Exception exception)
                {
                    // Unsubscribing and nulling the failed tuner leaves the view model in the
                    // stopped state, so a later activation builds a fresh one.
                    _tuner.ResultReceived -= PitchResultReceived;
                    _tuner = null;
                    HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"), "Something went wrong starting the tuner.", exception, null);
                }
            });
        }
        /// <summary>
        /// Copies each result into the bound properties; the percent deviation is not shown.
        /// </summary>
        private void PitchResultReceived(double deviationInCents, double playedHzBasedOnCentDeviation, string noteName, double deviationInPercent)
        {
            TunerText = noteName;
            TunerDeviation = deviationInCents;
            PlayedHz = playedHzBasedOnCentDeviation;
        }
    }
#nullable restore
}
