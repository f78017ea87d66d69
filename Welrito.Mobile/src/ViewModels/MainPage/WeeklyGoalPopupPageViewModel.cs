/*
 * Popup announcing the weekly practice goal. Its description joins the configured number of days
 * with a localized suffix. On initialization it activates the audio session, then plays a looping
 * popup sound while the goal bar animation command runs at the same time. Leaving the popup stops
 * that sound.
 */
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.GradientBarCharts;
using Welrito.Mobile.Exceptions.HandledExceptions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.FeatureIntroduction;
using Welrito.Mobile.ViewModels.PopupView.PracticeSuccessPopup;
using Welrito.Mobile.ViewModels.PopupView.TutorialListPopup;
using Welrito.Mobile.ViewModels.PopupView.WeeklyGoalPopup;
using Prism.Services.Dialogs;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Xamarin.CommunityToolkit.ObjectModel;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class WeeklyGoalPopupPageViewModel : PrismViewModelBase, IInitialize, INavigatedAware
    {
        private readonly IAppSoundPlayer _soundPlayer;

        public string WeeklyGoalMissionDescription => $"{App.Configuration.WeeklyGoalNumberOfDays} {ResxHelper.Localize("WeeklyGoalPopupPageDaysDescription")}";

        /// <summary>
        /// Assigned from outside this class; Initialize dereferences it with !, so it must be set
        /// before Initialize runs or a NullReferenceException follows.
        /// </summary>
        private AsyncCommand<GoalGradientBarCommandParameter>? _weeklyGoalAnimationCommand;
        public AsyncCommand<GoalGradientBarCommandParameter>? WeeklyGoalAnimationCommand
        {
            get => _weeklyGoalAnimationCommand;
            set => SetProperty(ref _weeklyGoalAnimationCommand, value);
        }

        public WeeklyGoalPopupPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IAppSoundPlayer soundPlayer,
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
            _soundPlayer = soundPlayer;
        }

        #region Lifecycle Handling

        public async void Initialize(INavigationParameters parameters)
        {
            // Awaited first so the audio session is active before playback starts.
            await _soundPlayer.ActivateAudioSessionAsync().ConfigureAwait(false);

            // Sound and animation start together; WhenAll completes only when both tasks do.
            await Task.WhenAll(
                _soundPlayer.PlayAsync("popup_sound", looping:true),
                WeeklyGoalAnimationCommand!.ExecuteAsync(new GoalGradientBarCommandParameter(1, true, false))).ConfigureAwait(false);
                
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // The sound loops, so it keeps playing until it is stopped here on navigating away.
            _soundPlayer.Stop("popup_sound");
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        #endregion
    }
}
