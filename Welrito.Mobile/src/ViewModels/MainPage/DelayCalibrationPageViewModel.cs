/*
 * Drives the delay calibration screen. The start/stop command checks microphone permission, builds
 * a fresh DelayCalibrator and starts it after a fixed wait, and the calibrator then reports back
 * through two events. Progress events update a percentage and a localized count. The result event
 * stops the calibrator, sets the result flags and, on success, saves the measured delay for the
 * session info received on navigation. That session info must arrive in OnNavigatedTo before a run
 * starts, because Init hands it to the calibrator; returning from the permission flow with a grant
 * runs the start command again automatically.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CalibrationValueManagement;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class DelayCalibrationPageViewModel : PrismViewModelBase, INavigatedAware
    {
        private readonly IAudioPlayerProvider _audioPlayerProvider;
        private readonly IMicrophoneInterface _microphoneInterface;
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly ICalibrationValueStorage _calibrationValueStorage;
        /// <summary>
        /// Replaced by Init on each start and null until the first run, which is why
        /// SafeDestroyAsync checks it before detaching.
        /// </summary>
        private DelayCalibrator _delayCalibrator;
        /// <summary>
        /// Set only from the SettingsModel navigation parameter and null if that parameter is
        /// absent; it goes to the calibrator and is also the key the result is stored under.
        /// </summary>
        private WelritoSessionInfo _welritoSessionInfo;

        private bool _calibrationStarted;
        private bool _calibrationSuccessful;
        private bool _calibrationResultAvailable;
        private int _segmentCount;
        private int _progressValue;
        private string _progressText;
        private ICommand _startStopCommand;
        private ICommand _repeatCalibrationCommand;

        public bool CalibrationStarted { get => _calibrationStarted; set => SetProperty(ref _calibrationStarted, value); }

        public bool CalibrationSuccessful { get => _calibrationSuccessful; set => SetProperty(ref _calibrationSuccessful, value); }

        public bool CalibrationResultAvailable { get => _calibrationResultAvailable; set => SetProperty(ref _calibrationResultAvailable, value); }

        public int SegmentCount { get => _segmentCount; set => SetProperty(ref _segmentCount, value);}

        public int ProgressValue { get => _progressValue; set => SetProperty(ref _progressValue, value);}

        public string ProgressText { get => _progressText; set => SetProperty(ref _progressText, value); }

        /// <summary>
        /// Every press first resets the progress display to zero. When idle, the command needs
        /// microphone permission: without it the request flow starts and the method returns with
        /// CalibrationStarted still false, so a later press or the grant parameter in OnNavigatedTo
        /// starts over. When running, a press cancels by clearing the flag and stopping the
        /// calibrator, and no result is stored.
        /// </summary>
        public ICommand StartStopCommand => _startStopCommand ?? (_startStopCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(StartStopCommand)), async () =>
        {
            DelayCalibrator_ProgressChanged(0);
            
            if (!CalibrationStarted)
            {
                var microphonePermissionsStatusGranted = await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false);
                if (!microphonePermissionsStatusGranted)
                {
                    await _microphonePermissionManager.StartRequestPermissionFlowAsync(true).ConfigureAwait(false);
                    return;
                }

                CalibrationStarted = true;
                Init();
                // Waits the fixed audio start delay before Start; ConfigureAwait(true) resumes on
                // the captured context, so Start runs there.
                await Task.Delay(FeedbackProcessorConstants.StartDelayForAudioStartInMs).ConfigureAwait(true);
                _delayCalibrator.Start();
            }
            else
            {
                CalibrationStarted = false;
                await _delayCalibrator.StopAsync().ConfigureAwait(false);
            }
        }));
        
        /// <summary>
        /// Only returns the page to its pre-run state by hiding the result; the next run still goes
        /// through StartStopCommand.
        /// </summary>
        public ICommand RepeatCalibrationCommand => _repeatCalibrationCommand ?? (_repeatCalibrationCommand =
        new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RepeatCalibrationCommand)), () =>
        {
            CalibrationResultAvailable = false;
            CalibrationStarted = false;
        }));

        public DelayCalibrationPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAudioPlayerProvider audioPlayerProvider,
            IMicrophoneInterface microphoneInterface,
            IAuthManager authManager,
            IMicrophonePermissionManager microphonePermissionManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            ICalibrationValueStorage calibrationValueStorage,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _audioPlayerProvider = audioPlayerProvider;
            _microphoneInterface = microphoneInterface;
            _microphonePermissionManager = microphonePermissionManager;
            _calibrationValueStorage = calibrationValueStorage;
            // Lets the permission manager navigate through this view model, so the request flow
            // opens from this page.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = (page) =>
            {
                return NavigateAsync(page);
            };

            // SegmentCount is the required number of recognized tones, the same figure the
            // progress percentage divides by. CalibrationSuccessful starts true so no failure
            // state shows before any run.
            SegmentCount = FeedbackProcessorConstants.MinToneRecognitions;
            CalibrationSuccessful = true;
            DelayCalibrator_ProgressChanged(0);
        }

        protected override async Task SafeDestroyAsync()
        {
            // Base cleanup runs first. The handlers are then detached before disposal so late
            // calibrator events no longer reach this view model, and any failure is rethrown
            // wrapped with a message naming the calibrator.
            await base.SafeDestroyAsync().ConfigureAwait(false);
            try
            {
                CalibrationStarted = false;

                if (_delayCalibrator != null)
                {
                    _delayCalibrator.ProgressChanged -= DelayCalibrator_ProgressChanged;
                    _delayCalibrator.ResultReceived -= DelayCalibrator_ResultReceived;
                    await _delayCalibrator.QuietDisposeAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Something went wrong disposing the calibrator.", e);
            }
        }

        private void Init()
        {
            // A new calibrator per run, so each run starts from zero; it gets the try count, the
            // required tone count, audio output and input, and the session info.
            _delayCalibrator = new DelayCalibrator(FeedbackProcessorConstants.NumberOfCalibrationTries, FeedbackProcessorConstants.MinToneRecognitions, _audioPlayerProvider, _microphoneInterface, _welritoSessionInfo);
            _delayCalibrator.ProgressChanged += DelayCalibrator_ProgressChanged;
            _delayCalibrator.ResultReceived += DelayCalibrator_ResultReceived;
        }

        private void DelayCalibrator_ProgressChanged(int recognizedTonesCount)
        {
            // Percent of required tones, truncated by the int cast: if 8 were required, 3
            // recognized tones give 300 / 8 = 37.5, shown as 37. Multiplying by 100d first keeps
            // the division in floating point.
            ProgressValue = (int)((recognizedTonesCount * 100d) / FeedbackProcessorConstants.MinToneRecognitions);
            ProgressText = ResxHelper.Localize("DelayCalibrationPageRunningTonesRecognized", recognizedTonesCount, FeedbackProcessorConstants.MinToneRecognitions);
        }

        private async void DelayCalibrator_ResultReceived(CalibrationStatus calibrationStatus, double delayInMilliseconds)
        {
            // The calibrator is stopped before the flags change, so the page switches to the
            // result view only after the run has ended.
            await _delayCalibrator.StopAsync().ConfigureAwait(false);

            CalibrationStarted = false;
            CalibrationResultAvailable = true;
            CalibrationSuccessful = calibrationStatus == CalibrationStatus.Successful;
            // The delay is stored only on success, under the current session info; a failed run
            // leaves any stored value untouched.
            if (CalibrationSuccessful)
            {
                Logger.Info("Calibration successful (calibration page). Updating delay to: {0} ms and writing value to local storage.", delayInMilliseconds);
                _calibrationValueStorage.SetCalibrationValue(_welritoSessionInfo, delayInMilliseconds);
            }
            else
            {
                Logger.Info($"Calibration failed (calibration page).");
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // NOT USED
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.TryGetValue("SettingsModel", out MainPageSettingsModel settingsModel))
            {
                // Kept for later runs and for saving their result.
                _welritoSessionInfo = settingsModel.WelritoSessionInfo;
            }

            // Set when returning from the permission flow with access granted; executing the
            // command again starts the run that was interrupted by the flow.
            if (parameters.TryGetValue("MicrophonePermissionWasGrantedNavParam", out bool microphonePermissionWasGranted) && microphonePermissionWasGranted)
            {
                StartStopCommand.Execute(null);
            }
        }
    }
}
