/*
 * Lets the user calibrate the tuner's reference pitch while a live chromatic tuner shows the
 * detected note, its cent deviation and the frequency played. On navigation it takes the shared
 * settings model and loads the saved tune value into PitchValue. It then checks microphone
 * permission and only after that creates and starts the tuner with that reference. The tuner is
 * started and stopped as the page appears, disappears, sleeps and resumes, and is disposed when
 * the view model is destroyed. Saving writes PitchValue into the settings model and goes back.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tuner;
using ChromaticTuner = Welrito.Mobile.Tuner.ChromaticTuner;
using Xamarin.Essentials;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class TuneCalibrationPageViewModel : PrismViewModelBase, INavigatedAware, IPageLifecycleAware, IApplicationLifecycleAware
    {
        private readonly IMicrophoneInterface _microphoneInterface;
        private readonly IMicrophonePermissionManager _microphonePermissionManager;

        /// <summary>
        /// Makes sure the permission flow starts only once; coming back here still without
        /// permission then leaves the page instead of asking again.
        /// </summary>
        private bool _alreadyTriedToRequestPermission;
        /// <summary>
        /// Cached after the first navigation, so later returns, such as from the permission flow,
        /// do not need the parameter again.
        /// </summary>
        private MainPageSettingsModel _mainPageSettingsModel;

        /// <summary>
        /// Null until permission is granted and ActivateTuner runs; every lifecycle handler checks
        /// for that.
        /// </summary>
        private ChromaticTuner _tuner;

        /// <summary>
        /// Reference pitch, seeded from the persisted tune setting and given to the tuner when it
        /// is created.
        /// </summary>
        private int _pitchValue;
        public int PitchValue
        {
            get => _pitchValue;
            set => SetProperty(ref _pitchValue, value);
        }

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

        /// <summary>
        /// Deviation in cents from the detected note, as reported by the tuner.
        /// </summary>
        private double _tunerDeviation;
        public double TunerDeviation
        {
            get => _tunerDeviation;
            set => SetProperty(ref _tunerDeviation, value);
        }

        private ICommand _savePitchCommand;
        public ICommand SavePitchCommand => _savePitchCommand ??= new BusinessAwareDelegateCommand(
            this, 
            GetCommandName(nameof(SavePitchCommand)), 
            () =>
            {
                // Writes the pitch into the settings model received on navigation before closing
                // the page.
                _mainPageSettingsModel.SetCurrentPitch(PitchValue);

                return GoBackAsync();
            });

        private ICommand _openTunerCalibrationKnowledgeBaseCommand;
        public ICommand OpenTunerCalibrationKnowledgeBaseCommand => _openTunerCalibrationKnowledgeBaseCommand ??= new BusinessAwareDelegateCommand(
            this, 
            GetCommandName(nameof(OpenTunerCalibrationKnowledgeBaseCommand)), 
            () => OpenInBrowserAsync("https://help.example/hc/articles/360017571838"));

        public TuneCalibrationPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IMicrophoneInterface microphoneInterface,
            IAuthManager authManager,
            IMicrophonePermissionManager microphonePermissionManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider) 
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _microphoneInterface = microphoneInterface;
            _microphonePermissionManager = microphonePermissionManager;

            // The permission manager navigates through this view model, so its request pages are
            // pushed from this page.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = page => NavigateAsync(page);
        }

        protected override async Task SafeDestroyAsync()
        {
            // Do not forget to call base method first!
            await base.SafeDestroyAsync().ConfigureAwait(false);

            try
            {
                if (_tuner != null)
                {
                    // Tuner disposal runs after the base cleanup; a failure is only logged so
                    // destruction still completes.
                    await _tuner.QuietDisposeAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong disposing the tuner.");
            }
        }

        #region Navigation Interfaces

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Busy state is cleared in finally, so every early return below still ends it.
                NotifyBusyStart();

                #region Fetch MainPageSettingsModel

                // Skipped on later navigations back to the page once a model is held.
                if (_mainPageSettingsModel == null)
                {
                    if (parameters.TryGetValue("SettingsModel", out MainPageSettingsModel value))
                    {
                        if (value == null)
                        {
                            Logger.Error(new MainPageSettingsModelNullException("mainPageSettingsModel was null although navigation parameter was present"));
                            return;
                        }
                        _mainPageSettingsModel = value;
                    }
                    else
                    {
                        Logger.Error(new SettingsModelNavigationParameterNotFoundException("NavigationParameter SettingsModel not found"));
                        return;
                    }
                }

                #endregion

                // Reset from the saved setting on every navigation here, so an unsaved change is
                // discarded when the user comes back from another page.
                PitchValue = _mainPageSettingsModel.UserSettingsModel.PersistentUserSettings.Tune;

                // Without permission the first visit starts the request flow, which can navigate
                // through the handler set in the constructor, and a later visit still without
                // permission goes back; either way no tuner is created.
                if (!await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
                {
                    if (_alreadyTriedToRequestPermission)
                    {
                        await GoBackAsync();
                    }
                    else
                    {
                        _alreadyTriedToRequestPermission = true;
                        await _microphonePermissionManager.StartRequestPermissionFlowAsync(true).ConfigureAwait(false);
                    }

                    return;
                }

                ActivateTuner(_mainPageSettingsModel.WelritoSessionInfo);
            }
            finally
            {
                NotifyBusyEnd();
            }
        }

        #endregion

        private void ActivateTuner(WelritoSessionInfo welritoSessionInfo)
        {
            // The current PitchValue becomes the tuner's reference pitch.
            _tuner = new ChromaticTuner(_microphoneInterface, PitchValue, welritoSessionInfo, null, false, false);
            // Subscribed before Start, so the first results already reach the bound properties.
            _tuner.ResultReceived += PitchResultReceived;

            try
            {
                _tuner.Start();
            }
            catch (Exception e)
            {
                // A start failure is passed to HandleError with a localized user message and a log
                // text instead of propagating.
                HandleError(
                    ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                    "Something went wrong starting the tuner.",
                    e);
            }
        }

        private void PitchResultReceived(double deviationInCents, double playedHzBasedOnCentDeviation, string noteName, double deviationInPercent)
        {
            // Copies each tuner result into the bound properties.
            TunerText = noteName;
            TunerDeviation = deviationInCents;
            PlayedHz = playedHzBasedOnCentDeviation;
        }

        #region Handle page activity

        public void OnAppearing()
        {
            try
            {
                // Restarts the tuner when the page shows again; before permission is granted there
                // is no tuner and nothing happens.
                _tuner?.Start();
            }
            catch (Exception e)
            {
                HandleError(
                    ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                    "Something went wrong starting the tuner.",
                    e);
            }
        }

        public async void OnDisappearing()
        {
            try
            {
                if (_tuner != null)
                {
                    // Stopping is awaited and errors are only logged, since this async void
                    // handler cannot report failures to its caller.
                    await _tuner.StopAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong stopping the tuner.");
            }
        }

        public void OnResume()
        {
            try
            {
                // Same restart as OnAppearing, for the app returning to the foreground.
                _tuner?.Start();
            }
            catch (Exception e)
            {
                HandleError(
                    ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                    "Something went wrong starting the tuner.",
                    e);
            }
        }

        public async void OnSleep()
        {
            try
            {
                if (_tuner != null)
                {
                    // Mirrors OnDisappearing when the app goes to the background.
                    await _tuner.StopAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong stopping the tuner.");
            }
        }

        #endregion
    }
}
