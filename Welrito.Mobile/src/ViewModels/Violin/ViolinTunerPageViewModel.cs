/*
 * Runs the violin tuner page. When the page is shown or the app resumes, it checks microphone
 * permission, builds a chromatic tuner for the selected note and passes each pitch result's
 * percentage deviation to the view through DrawLineCommand. The view binds InitCommand, and this
 * class sends it an initialize parameter that carries a change-note command. That command stops
 * the tuner, plays the reference sound, waits, and then starts the tuner again. Tuner creation and
 * teardown both go through _loadLock, and leaving the page, sleeping and destroying all stop the
 * tuner.
 */
using NLog;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.Tuner;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tuner;
using ChromaticTuner = Welrito.Mobile.Tuner.ChromaticTuner;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.TabbedPage.Tuner;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.Violin
{
    public class ViolinTunerPageViewModel
        : PrismNextPageAwareViewModelBase,
            IApplicationLifecycleAware
    {
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly IMicrophoneInterface _microphoneInterface;
        private readonly IAppSoundPlayer _appSoundPlayer;
        private readonly ITaskDelayer _taskDelayer;

        /// <summary>
        /// Last config passed to ActivateTuner, reused on navigation and resume; null until a note
        /// is chosen, and while null ActivateTuner starts nothing.
        /// </summary>
        private ViolinTunerConfig _selectedViolinTuner;
        /// <summary>
        /// Set when the permission flow is first started, so a later failed check navigates back
        /// instead of starting the flow again.
        /// </summary>
        private bool _alreadyTriedToRequestPermission;

        /// <summary>
        /// Non-null from creation until StopAndDisposeTunerAsync clears it; ActivateTuner checks it
        /// so a second tuner is never built over a live one.
        /// </summary>
        private ChromaticTuner? _tuner;
        private readonly AsyncMutex _loadLock = new AsyncMutex();
        public ICommand InitCommand
        {
            get
            {
                return _initCommand;
            }
            // When the view binds a new non-null command, it is executed at once, so the view
            // receives the current note and the change-note command; SetProperty returns false for
            // an unchanged value, and then nothing runs.
            set
            {
                if (
                    SetProperty(ref _initCommand, value)
                    && value != null
                )
                {
                    // Before any note is selected, the parameter's MidiNote is null.
                    value.Execute(CreateViolinTunerCommandParameter(_selectedViolinTuner)); ;
                }
            }
        }

        public ICommand DrawLineCommand
        {
            get
            {
                return _drawLineCommand;
            }
            set
            {
                SetProperty(ref _drawLineCommand, value);
            }
        }

#pragma warning disable VSTHRD012 // Provide JoinableTaskFactory where allowed
        /// <summary>
        /// Created on first access and cached in _helpCommand.
        /// </summary>
        public ICommand HelpCommand => _helpCommand ?? (
            _helpCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(HelpCommand)), async () =>
            {
                await NavigateAsync("ViolinTunerHelpSheet", null, null, true);
            }));
#pragma warning restore VSTHRD012
        private ICommand? _initCommand;
        private ICommand? _drawLineCommand;
        private ICommand? _helpCommand;
        /// <summary>
        /// Cancelled and disposed on every teardown and replaced on each note change; cancelling it
        /// cuts short the wait after the reference sound.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public ViolinTunerPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IMicrophonePermissionManager microphonePermissionManager,
            IMicrophoneInterface microphoneInterface,
            IAppSoundPlayer appSoundPlayer,
            ITaskDelayer taskDelayer,
            IEnvironmentProvider environmentProvider
        ) : base(
            navigationService,
            pageDialogService,
            deviceService,
            behaviorTracker,
            authManager,
            mobileStorageFactory,
            mainThreadService,
            LogManager.GetCurrentClassLogger(),
            environmentProvider
        )
        {
            _microphonePermissionManager = microphonePermissionManager;
            _microphoneInterface = microphoneInterface;
            _appSoundPlayer = appSoundPlayer;
            _taskDelayer = taskDelayer;
            // Lets the permission manager open its request pages through this view model's
            // navigation.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = page => NavigateAsync(page);

            Title = ResxHelper.Localize("TuneCalibrationPageTitle");
        }

        /// <summary>
        /// async void, so exceptions that escape here are not returned to a caller.
        /// </summary>
        protected override async void SafeOnNavigatedFrom(INavigationParameters parameters)
        {
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            // Missing permission: the first time, the request flow starts; after that, the page is
            // left.
            if (!await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
            {
                if (_alreadyTriedToRequestPermission)
                {
                    await GoBackAsync();
                    return;
                }
                _alreadyTriedToRequestPermission = true;

                //recursive call, will lead to permission check failed - but only first request will open
                await _microphonePermissionManager.StartRequestPermissionFlowAsync(true).ConfigureAwait(false);
                return;
            }

            // Permission granted; starts the tuner for the remembered config, which does nothing
            // if none is selected yet.
            ActivateTuner(_selectedViolinTuner);
        }

        public void OnResume()
        {
            try
            {
                // The tuner was torn down in OnSleep, so it is rebuilt here.
                ActivateTuner(_selectedViolinTuner);
            }
            catch (Exception ex)
            {
                HandleError(
                    ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                    "Something went wrong starting the tuner.",
                    ex
                );
            }
        }

        /// <summary>
        /// Counterpart to OnResume: releases the microphone while the app is in the background.
        /// </summary>
        public async void OnSleep()
        {
            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        protected override async Task SafeDestroyAsync()
        {
            await base.SafeDestroyAsync().ConfigureAwait(false);

            await StopAndDisposeTunerAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Stores the config before taking the lock, even when no tuner is built, so later resumes
        /// and navigations use the latest choice.
        /// </summary>
        private void ActivateTuner(ViolinTunerConfig? violinTunerConfig)
        {
            _selectedViolinTuner = violinTunerConfig;

            _loadLock.Lock(() =>
            {
                if (_tuner != null || violinTunerConfig == null)
                {
                    return;
                }

                // The view is reinitialized with this note before listening starts.
                InitCommand.Execute(
                    CreateViolinTunerCommandParameter(violinTunerConfig)
                );

                _tuner = new ChromaticTuner(
                    _microphoneInterface,
                    440,
                    WelritoSessionInfo.CreateTunerSessionInfo(
                        60,
                        64,
                        44100,
                        98,
                        1319
                    ),
                    violinTunerConfig.MidiNote,
                    true,
                    true
                );
                // Subscribed before Start so the first results reach the view.
                _tuner.ResultReceived += PitchResultReceived;

                try
                {
                    _tuner.Start();
                }
                catch (Exception ex)
                {
                    // After a failed start, _tuner stays assigned, so later teardown still stops
                    // and disposes it.
                    HandleError(
                        ResxHelper.Localize("MicrophoneStartupExceptionErrorMessage"),
                        "Something went wrong starting the tuner.",
                        ex
                    );
                }
            });
        }

        /// <summary>
        /// Teardown, safe to repeat: it cancels any pending wait, stops the reference sound, then
        /// detaches, stops and disposes the tuner and clears _tuner so ActivateTuner can build a
        /// new one. Failures are logged, not thrown.
        /// </summary>
        private async Task StopAndDisposeTunerAsync()
        {
            await _loadLock.LockAsync(
                async () =>
                {
                    // Cancelling first makes a note change that is waiting in DelayAsync end with
                    // TaskCanceledException instead of restarting the tuner.
                    _cancellationTokenSource.QuietCancelAndDispose();

                    if (_selectedViolinTuner != null)
                    {
                        _appSoundPlayer.Stop(_selectedViolinTuner.SoundSource);
                    }

                    // With no tuner, only the sound and token are cleaned up.
                    if (_tuner == null) return;

                    try
                    {
                        // Detached before stopping so no result reaches DrawLineCommand during
                        // shutdown.
                        _tuner.ResultReceived -= PitchResultReceived;
                        await _tuner.StopAsync().ConfigureAwait(false);
                        await _tuner.QuietDisposeAsync().ConfigureAwait(false);
                        // Only reached on success; if stop or dispose throws, _tuner keeps its old
                        // value.
                        _tuner = null;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "Something went wrong stopping the tuner.");
                    }
                },
                false
            );
        }

        private void PitchResultReceived(
            double deviationInCents,
            double playedHzBasedOnCentDeviation,
            string noteName,
            double deviationInPercent
        )
        {
            // Only the percentage deviation is used; the null check covers a view that has not
            // bound the command yet.
            DrawLineCommand?.Execute(deviationInPercent);
        }

        /// <summary>
        /// Each call creates a new ChangeNoteCommand, so every view reinitialization gets a working
        /// command that can in turn create the next one.
        /// </summary>
        private ViolinTunerInitializeCommandParameter CreateViolinTunerCommandParameter(ViolinTunerConfig? violinTunerConfig)
        {
            return new ViolinTunerInitializeCommandParameter()
            {
                ContinueCommand = GoBackCommand,
                ChangeNoteCommand = new TrackableDelegateCommand<ViolinTunerConfig>(
                    this,
                    "ChangeNoteCommand",
                    async (config) =>
                    {
                        if (config != null)
                        {
                            try
                            {
                                // ConfigureAwait(true) keeps the following steps on the captured
                                // context, where the view's InitCommand and the sound player are
                                // called.
                                await StopAndDisposeTunerAsync().ConfigureAwait(true);
                                // The view shows the new note right away, before the reference
                                // sound plays.
                                InitCommand.Execute(
                                    CreateViolinTunerCommandParameter(config)
                                );
                                // A new source is needed because teardown cancelled and disposed
                                // the previous one.
                                _cancellationTokenSource = new CancellationTokenSource();
                                await _appSoundPlayer
                                    .PlayAsync(config.SoundSource, false)
                                    .ConfigureAwait(true);
                                // Listening resumes only after the playback duration. If teardown
                                // runs during the wait, the cancellation is swallowed below and
                                // the tuner stays off.
                                await _taskDelayer
                                    .DelayAsync(TunerViolinViewModel.TunerSoundPlaybackDuration, _cancellationTokenSource.Token)
                                    .ConfigureAwait(true);
                                ActivateTuner(config);
                            }
                            catch (ObjectDisposedException)
                            { }
                            catch (TaskCanceledException)
                            { }
                        }
                        else
                        {
                            // A null config is only logged; the running tuner and the note are
                            // left unchanged.
                            Logger.Error(
                                new InvalidChangeNoteCommandArgumentException("ChangeNoteCommand was called with an empty target midiNote"),
                                "ChangeNoteCommand was called with an empty target midiNote"
                            );
                        }
                    }
                ),
                ChangingNoteAllowed = true,
                MidiNote = violinTunerConfig?.MidiNote,
            };
        }
    }

    /// <summary>
    /// Thrown nowhere here; it is only created so the null-argument case shows up in the log as its
    /// own exception type.
    /// </summary>
    internal class InvalidChangeNoteCommandArgumentException : MessageOnlyException
    {
        public InvalidChangeNoteCommandArgumentException(string message) : base(message)
        { }
    }

}
