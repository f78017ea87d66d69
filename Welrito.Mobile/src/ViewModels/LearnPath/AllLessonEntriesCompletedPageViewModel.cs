/*
 * Shows the end-of-lesson screen and controls when its Continue button becomes available.
 * Construction records a lesson-completed funnel event and a Facebook achievement event.
 * Initialize stores the lesson id and internal name and waits for the opening animation. It then
 * either enables Continue straight away or, the first time on this device storage, opens the
 * feedback popup modally. When a page navigates back here, OnNavigatedTo reads its parameters to
 * enable Continue or to open a follow-up page, and Continue pops back two pages, handing over the
 * lesson id.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using NLog;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class AllLessonEntriesCompletedPageViewModel : PrismViewModelBase, IInitialize, INavigationAware, INavigatedAware
    {
        private readonly IMobileStorage _localStorage;
        private string _lessonInternalName = "";
        private Guid _lessonId;

        /// <summary>
        /// Parameter keys shared with the pages this view model navigates to and with those that
        /// navigate back to it; the feedback popup receives the lesson id under LessonIdParamKey.
        /// </summary>
        public const string LessonIdParamKey = "LessonIdParamKey";
        public const string LessonInternalNameParamKey = "LessonInternalNameParamKey";
        public const string FeedbackLessonCompletedParamKey = "FeedbackLessonCompletedParamKey";
        public const string NextPageParamKey = "NextPageParamKey";

        private ICommand _continueCommand;
        public ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand(
            this, 
            GetCommandName(nameof(ContinueCommand)), 
            () =>
            {
                // In Prism's relative navigation each "../" pops one page, so this goes back two
                // pages in the stack.
                var locationToBeRelocated = "../../";
                
                // The lesson id travels under a key read by the page reached after going back, not
                // under LessonIdParamKey.
                var navParams = new NavigationParameters
                {
                    {"LessonDetailPageGoBackNavParamKey", _lessonId}
                };
                
                return NavigateAsync(locationToBeRelocated, navParams);
            });


        /// <summary>
        /// False until Initialize finds the feedback already shown, or until OnNavigatedTo receives
        /// a true completion flag.
        /// </summary>
        private bool _canContinue;
        public bool CanContinue
        {
            get => _canContinue;
            set => SetProperty(ref _canContinue, value);
        }

        public AllLessonEntriesCompletedPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            Logger logger,
            IFunnelTracker funnelTracker, 
            IFacebookTracker facebookTracker,
            IEnvironmentProvider environmentProvider
        ) : base(
            navigationService, 
            pageDialogService, 
            deviceService, 
            behaviorTracker, 
            authManager, 
            mobileStorageFactory, 
            mainThreadService, 
            logger,
            environmentProvider)
        {
            _localStorage = mobileStorageFactory.LocalStorage;

            // These fire once per constructed view model, so each time this page is created.
            funnelTracker.TrackEvent("LessonCompletedEvent");
            facebookTracker.TrackEvent(FacebookAppEvent.AchievedLevel);
        }

        #region Lifecycle handling

        public async void Initialize(INavigationParameters parameters)
        {
            // Out arguments are always assigned, so a missing key still overwrites the field
            // rather than leaving its initial value.
            parameters.TryGetValue(LessonIdParamKey, out _lessonId);
            parameters.TryGetValue(LessonInternalNameParamKey, out _lessonInternalName);

            // Wait until smiley animation is finish
            await Task.Delay(TimeSpan.FromSeconds(3));

            // The flag is global to this storage rather than per lesson, so the feedback popup
            // appears only after the first completed lesson and later completions enable Continue
            // directly.
            if (_localStorage.TryGetBool("already-shown-feedback", out bool alreadyShownFeedback) && alreadyShownFeedback)
            {
                CanContinue = true;
            }
            else
            {
                // Set before navigating, so the popup is not offered again even if the user leaves
                // it without answering.
                _localStorage.SetBool("already-shown-feedback", true);

                // Navigate to feedback screen
                const string where = "FeedbackPopupPage";
                var navParams = new NavigationParameters
                {
                    {LessonIdParamKey, _lessonId}
                };
                await NavigateAsync(where, navParams, useModalNavigation: true);
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only a present and true value enables Continue; any other navigation back leaves it
            // unchanged.
            if (parameters.TryGetValue(FeedbackLessonCompletedParamKey, out bool lessonCompleted) && lessonCompleted)
            {
                CanContinue = true;
            }

            // A non-blank page name makes this page forward the user there modally, carrying both
            // lesson values read in Initialize.
            if (parameters.TryGetValue(NextPageParamKey, out string nextPage) && !string.IsNullOrWhiteSpace(nextPage))
            {
                string where = nextPage;
                var navParams = new NavigationParameters
                {
                    {LessonIdParamKey, _lessonId},
                    {LessonInternalNameParamKey, _lessonInternalName}
                };
                await NavigateAsync(where, navParams, useModalNavigation: true).ConfigureAwait(true);
            }
        }

        #endregion
    }
}
