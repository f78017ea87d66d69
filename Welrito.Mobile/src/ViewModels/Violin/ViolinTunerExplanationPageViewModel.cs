/*
 * Runs a violin tuner explanation page. On navigation it checks microphone permission, finds the
 * tuner config for the entry's MIDI note, plays the reference sound on the first appearance only,
 * and then starts a ChromaticTuner whose percent deviation goes to DrawLineCommand. Creating and
 * tearing down the tuner both go through _loadLock, so one never interleaves with the other.
 * Leaving the page, app sleep and destroy all stop and dispose the tuner, and resume starts it
 * again with the last resolved config. ChangeNoteCommand stops the current tuner, plays the new
 * note's reference sound and then activates a tuner for that note.
 */
using System;
using Prism.Navigation;
using System.Threading.Tasks;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Common.TaskDelayer;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Prism.Services;
using System.Threading;
using System.Windows.Input;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.Tuner;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.LearnPath.Tuner;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using ViolinTunerConfig = Welrito.Mobile.CustomControls.Tuner.ViolinTunerConfig;
using ViolinTunerInitializeCommandParameter = Welrito.Mobile.CustomControls.Tuner.ViolinTunerInitializeCommandParameter;
using Prism.AppModel;
using Welrito.Common;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.Tuner;
using ChromaticTuner = Welrito.Mobile.Tuner.ChromaticTuner;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.LearnPath;
using Welrito.Mobile.ViewModels.TabbedPage.Tuner;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Common.GuidGenerator;

namespace Welrito.Mobile.ViewModels.Violin
{
    public class ViolinTunerExplanationPageViewModel : ExplanationDetailPageViewModel, IApplicationLifecycleAware
    {
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly IMicrophoneInterface _microphoneInterface;
        private readonly IAppSoundPlayer _appSoundPlayer;
        private readonly ITaskDelayer _taskDelayer;
        /// <summary>
        /// Serializes ActivateTuner and StopAndDisposeTunerAsync, so _tuner is never created while
        /// it is being stopped or disposed.
        /// </summary>
        private readonly AsyncMutex _loadLock = new AsyncMutex();

        /// <summary>
        /// Allows the permission flow to start only once; if permission is still missing on a later
        /// visit, the page goes back instead.
        /// </summary>
        private bool _alreadyTriedToRequestPermission;
        /// <summary>
        /// Stays true from the start of the permission flow until just before activation, so
        /// OnResume does not start the tuner in between.
        /// </summary>
        private bool _isRequestMicrophone;
        /// <summary>
        /// The 1000 ms wait and the reference sound on navigation happen only while this is true,
        /// which is the first appearance.
        /// </summary>
        private bool _isFirstTimeAppearing = true;
        private ChromaticTuner _tuner;
        /// <summary>
        /// StopAndDisposeTunerAsync cancels and disposes this source, which aborts a pending delay.
        /// Each new delayed playback therefore creates a fresh source first.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// The config last passed to ActivateTuner; teardown stops its reference sound.
        /// </summary>
        private ViolinTunerConfig _selectedViolinTuner;
        /// <summary>
        /// The config resolved on navigation that OnResume reactivates with; while it is null,
        /// ActivateTuner does nothing.
        /// </summary>
        private ViolinTunerConfig _tunerConfig;
        private ICommand _initCommand;
        private ICommand _drawLineCommand;
        private ICommand _helpCommand;

        /// <summary>
        /// Assigned from outside this class, which only executes it; some call sites use ?. because
        /// it may still be unset.
        /// </summary>
        public ICommand InitCommand
        {
            get => _initCommand;
            set => SetProperty(ref _initCommand, value);
        }

        public ICommand DrawLineCommand
        {
            get => _drawLineCommand;
            set => SetProperty(ref _drawLineCommand, value);
        }

        /// <summary>
        /// Created lazily on first access and reused after that.
        /// </summary>
        public ICommand HelpCommand => _helpCommand ?? (_helpCommand =
                                           new BusinessAwareDelegateCommand(
                                               this, GetCommandName(nameof(HelpCommand)), () => NavigateAsync("ViolinTunerHelpSheet", null, null, true)));

        public ViolinTunerExplanationPageViewModel(
            // Base
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ILearnPathProgressFetcher learnPathProgressFetcher,
            IWebRequestManager webRequestManager,
            IMobileStorageFactory mobileStorageFactory,
            IGuidGenerator guidGenerator,
            IMainThreadService mainThreadService,

            // Injected
            IMicrophonePermissionManager microphonePermissionManager,
            IMicrophoneInterface microphoneInterface,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IAppSoundPlayer appSoundPlayer,
            ITaskDelayer taskDelayer,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, learnPathProgressFetcher, webRequestManager, mobileStorageFactory, guidGenerator, mainThreadService, freeTrialCancellationOfferManager, environmentProvider)
        {
            _microphonePermissionManager = microphonePermissionManager;
            _microphoneInterface = microphoneInterface;
            _appSoundPlayer = appSoundPlayer;
            _taskDelayer = taskDelayer;

            // The permission manager navigates to its request pages through this view model's
            // navigation.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = page => NavigateAsync(page);
            Title = ResxHelper.Localize("TuneCalibrationPageTitle");
        }

        protected override async void SafeOnNavigatedFrom(INavigationParameters parameters)
        {
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            // Without permission the tuner is never set up on this visit; the method returns after
            // going back or starting the flow.
            if (!await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
            {
                if (_alreadyTriedToRequestPermission)
                {
                    await GoBackAsync();
                }
                else
                {
                    _isRequestMicrophone = true;
                    _alreadyTriedToRequestPermission = true;

                    await _microphonePermissionManager.StartRequestPermissionFlowAsync(true).ConfigureAwait(false);
                }
                
                return;
            }

            // Only violin tuner entries start a tuner; any other model leaves the page idle.
            if (!(ExplanationModel is ViolinTunerEntryModel violinTunerModel))
            {
                return;
            }

            if (!(ViolinTuner.GetViolinTunerConfig(violinTunerModel.MidiNote) is {} config))
            {
                return;
            }

            _tunerConfig = config;
            // Executed before any delay, and again inside ActivateTuner.
            InitCommand?.Execute(CreateViolinTunerCommandParameter(config));

            _cancellationTokenSource = new CancellationTokenSource();

            try
            {
                if (_isFirstTimeAppearing)
                {
                    _isFirstTimeAppearing = false;

                    // Order: wait 1000 ms, play the reference sound, then wait the playback
                    // duration; only after that is the microphone tuner activated.
                    await _taskDelayer.DelayAsync(1000, _cancellationTokenSource.Token)
                        .ConfigureAwait(true);

                    await _appSoundPlayer.PlayAsync(config.SoundSource, false).ConfigureAwait(true);

                    await _taskDelayer
                        .DelayAsync(TunerViolinViewModel.TunerSoundPlaybackDuration, _cancellationTokenSource.Token)
                        .ConfigureAwait(true);
                }

                // Cleared only after the delays, so a resume during playback does not activate the
                // tuner early.
                _isRequestMicrophone = false;
                
                ActivateTuner(config);
            }
            catch (ObjectDisposedException)
            {
                //cancelled so no beep played anymore if the cancelling is done fast enough
            }
            catch (TaskCanceledException)
            {
            }
        }

        /// <summary>
        /// Records the config, then under the lock returns early if a tuner already exists or the
        /// config is null. Repeated calls, such as a resume while already running, therefore never
        /// create a second tuner. If Start throws, HandleError reports it and _tuner keeps the new
        /// instance.
        /// </summary>
        private void ActivateTuner(ViolinTunerConfig config)
        {
            _selectedViolinTuner = config;
            _loadLock.Lock(() =>
            {
                if (_tuner != default || config == default)
                {
                    return;
                }

                InitCommand.Execute(CreateViolinTunerCommandParameter(config));
                _tuner = new ChromaticTuner(_microphoneInterface, 440, WelritoSessionInfo.CreateTunerSessionInfo(60, 64, 44100, 98, 1319), config.MidiNote, true, true);
                // Subscribed before Start, so results produced right after starting are not
                // missed.
                _tuner.ResultReceived += PitchResultReceived;

                try
                {
                    _tuner.Start();
                }
                catch (Exception exception)
                {
                    HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                        "Something went wrong starting the tuner.", exception);
                }
            });
        }

        /// <summary>
        /// Does nothing while the permission flow is pending; otherwise reactivates with
        /// _tunerConfig.
        /// </summary>
        public void OnResume()
        {
            if (_isRequestMicrophone)
            {
                return;
            }

            try
            {
                ActivateTuner(_tunerConfig);
            }
            catch (Exception exception)
            {
                HandleError(ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                    "Something went wrong starting the tuner.", exception);
            }
        }

        public async void OnSleep()
        {
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the base teardown first, then stops the tuner and cancels any pending delay.
        /// </summary>
        protected override async Task SafeDestroyAsync()
        {
            await base.SafeDestroyAsync().ConfigureAwait(false);
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
            _cancellationTokenSource.QuietCancelAndDispose();
        }

        /// <summary>
        /// Under the lock it cancels pending delays, stops the last reference sound, unsubscribes
        /// from the tuner, then stops and disposes it. _tuner is cleared only after a successful
        /// stop and dispose, which lets ActivateTuner create a new one. Exceptions are logged and
        /// not rethrown.
        /// </summary>
        private Task StopAndDisposeTunerAsync()
        {
            return _loadLock.LockAsync(async () =>
            {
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
                    // Unsubscribing first means no result reaches DrawLineCommand while the tuner
                    // stops.
                    _tuner.ResultReceived -= PitchResultReceived;

                    await _tuner.StopAsync().ConfigureAwait(false);
                    await _tuner.QuietDisposeAsync().ConfigureAwait(false);

                    _tuner = null;
                }
                catch (Exception exception)
                {
                    Logger.Error(exception, "Something went wrong stopping the tuner.");
                }
            });
        }

        /// <summary>
        /// Passes only deviationInPercent to DrawLineCommand, which may be unset.
        /// </summary>
        private void PitchResultReceived(
            double deviationInCents,
            double playedHzBasedOnCentDeviation,
            string noteName,
            double deviationInPercent)
        {
            DrawLineCommand?.Execute(deviationInPercent);
        }

        /// <summary>
        /// ChangingNoteAllowed is false, and MidiNote is null when the config is null.
        /// </summary>
        private ViolinTunerInitializeCommandParameter CreateViolinTunerCommandParameter(
            ViolinTunerConfig violinTunerConfig)
        {
            return new ViolinTunerInitializeCommandParameter
            {
                ChangeNoteCommand = new TrackableDelegateCommand<ViolinTunerConfig>(this, "ChangeNoteCommand", async config =>
                {
                    if (config != default)
                    {
                        try
                        {
                            await StopAndDisposeTunerAsync().ConfigureAwait(true);
                            InitCommand.Execute(CreateViolinTunerCommandParameter(config));

                            _cancellationTokenSource = new CancellationTokenSource();

                            await _appSoundPlayer.PlayAsync(config.SoundSource, false).ConfigureAwait(true);

                            await _taskDelayer
                                .DelayAsync(TunerViolinViewModel.TunerSoundPlaybackDuration,
                                    _cancellationTokenSource.Token)
                                .ConfigureAwait(true);

                            ActivateTuner(config);
                        }
                        catch (ObjectDisposedException)
                        {
                            //cancelled so no beep played anymore if the cancelling is done fast enough
                        }
                        catch (TaskCanceledException)
                        {
                        }
                    }
                    else
                    {
                        Logger.Error(
                            new InvalidChangeNoteCommandArgumentException(
                                "ChangeNoteCommand was called with an empty target midiNote"),
                            "ChangeNoteCommand was called with an empty target midiNote");
                    }
                }),
                ChangingNoteAllowed = false,
                ContinueCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(CreateViolinTunerCommandParameter)), () => GoBackExplanationResultAwareAsync(false)),
                MidiNote = violinTunerConfig?.MidiNote,
            };
        }
    }
}
