/*
 * Collects free-text feedback about a lesson in a popup, sends it through the Slack message
 * service, then closes the popup and shows a toast with the outcome. Initialize stores the lesson
 * id and internal name from the navigation parameters, and SendFeedbackCommand later passes them
 * along with the typed text. The Feedback setter also refreshes CanContinue, so the view can
 * enable sending only when real text is present. Sending and skipping both go back with
 * FeedbackLessonCompletedParamKey set to true, so the page returned to gets the same parameter
 * either way.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper.SlackService;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.ViewModels.Feedback
{
    public class FeedbackMorePopupPageViewModel : PrismPopupViewModelBase, IInitialize
    {
        private readonly ISlackMessageService _slackMessageService;
        private readonly IToastMessenger _toastMessenger;

        /// <summary>
        /// Stays Guid.Empty when Initialize gets no lesson id, and is then sent as is.
        /// </summary>
        private Guid _lessonId;
        private string? _lessonInternalName;
        private string? _feedback;
        private ICommand? _sendFeedbackCommand;
        private ICommand? _skipCommand;

        public string? Feedback
        {
            get => _feedback;
            set
            {
                // CanContinue is derived from _feedback, so SetProperty only notifies Feedback and
                // the CanContinue notification has to be raised by hand after each set.
                SetProperty(ref _feedback, value);
                RaisePropertyChanged(nameof(CanContinue));
            }
        }

        /// <summary>
        /// Whitespace-only input counts as empty, so "   " gives false.
        /// </summary>
        public bool CanContinue => !string.IsNullOrWhiteSpace(_feedback);

        /// <summary>
        /// Created once on first access; its can-execute check returns false while IsBusy is true.
        /// </summary>
        public ICommand SendFeedbackCommand => _sendFeedbackCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            // The busy state spans the network call and ends before navigation, and SkipCommand
            // checks IsBusy so it cannot close the popup mid-send.
            NotifyBusyStart(true);


            var fromBotResult = await _slackMessageService.SendReviewFeedbackAsync(Feedback!, _lessonId, _lessonInternalName!, CancellationToken.None).ConfigureAwait(false);




            // A true result picks the localized "sent" text and false picks the error text; the
            // text is chosen now but shown only after going back.
            var messageToast = fromBotResult
                                     ? ResxHelper.Localize(nameof(Resources.AppResources.ReviewFeedbackPageMessageSend))
                                     : ResxHelper.Localize(nameof(Resources.AppResources.ReviewFeedbackPageMessageError));




            NotifyBusyEnd();

            // The toast is shown after this await, so it appears once the popup has closed.
            await GoBackAsync(new NavigationParameters { { "FeedbackLessonCompletedParamKey", true } }).ConfigureAwait(true);

            _toastMessenger.ShortAlert(messageToast);
        }, () => !IsBusy);

        public ICommand SkipCommand => _skipCommand ??= new TrackableDelegateCommand(this, GetCommandName(), () =>
        {
            // A skip while a send is running does nothing and returns a completed task.
            if (IsBusy) { return Task.CompletedTask; }
            return NavigateAsync("../", new NavigationParameters { { "FeedbackLessonCompletedParamKey", true } }, null, true);
        });

        public FeedbackMorePopupPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, Logger logger, ISlackMessageService slackMessageService, IToastMessenger toastMessenger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
            _slackMessageService = slackMessageService;
            _toastMessenger = toastMessenger;
        }

        /// <summary>
        /// Prism calls Initialize with the parameters the page was navigated to with.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            var lessonIdSuccessfull = parameters.TryGetValue(LearnPath.AllLessonEntriesCompletedPageViewModel.LessonIdParamKey, out Guid lessonId);
            var lessonInternalName = parameters.TryGetValue("LessonInternalNameParamKey", out string? lessonInternalNameOut);

            // A missing lesson id is logged as fatal but not thrown, so the popup still opens and
            // can still send.
            if (lessonIdSuccessfull) { _lessonId = lessonId; }
            else { Logger.Fatal($"{LearnPath.AllLessonEntriesCompletedPageViewModel.LessonIdParamKey} is not passed properly"); }
            // Without the name parameter, _lessonInternalName stays null.
            if (lessonInternalName) { _lessonInternalName = lessonInternalNameOut; }
        }
    }
}
