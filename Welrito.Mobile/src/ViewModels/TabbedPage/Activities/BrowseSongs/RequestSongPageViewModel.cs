/*
 * Collects a free-text song request, sends it through _slackMessageService unless it is blank,
 * then returns to the previous page and shows a toast with the outcome. The Message setter keeps
 * IsMessageEmpty and IsError in step with the text, and RequestSongCommand checks IsMessageEmpty
 * again before sending.
 */
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.SlackService;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    public class RequestSongPageViewModel : PrismInstrumentRequiredBaseViewModel
    {
        private readonly ISlackMessageService _slackMessageService;
        private readonly IToastMessenger _toastMessenger;

        public RequestSongPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, IAuthManager authManager, ICurrentInstrumentHelper currentInstrumentHelper, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, ISlackMessageService slackMessageService, IToastMessenger toastMessenger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService,
                behaviorTracker, authManager, currentInstrumentHelper, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _slackMessageService = slackMessageService;
            _toastMessenger = toastMessenger;

            Title = ResxHelper.Localize("RequestSongTitle");
        }

        private string _message;

        public string Message
        {
            get => _message;
            set
            {
                // SetProperty returns true only when the value changed, so the dependent
                // notifications fire only on real edits.
                if (SetProperty(ref _message, value))
                {
                    RaisePropertyChanged(nameof(IsMessageEmpty));

                    // IsError starts false, so a fresh page shows no error; it turns true only
                    // after an edit leaves the text blank, such as typing "a" and deleting it, or
                    // entering only spaces.
                    IsError = IsMessageEmpty;
                }
            }
        }

        /// <summary>
        /// Whitespace counts as empty: null, "" and "   " all give true.
        /// </summary>
        public bool IsMessageEmpty => string.IsNullOrWhiteSpace(Message);

        private bool _isError;

        public bool IsError
        {
            get => _isError;
            private set => SetProperty(ref _isError, value);
        }

        private ICommand _requestSongCommand;

        public ICommand RequestSongCommand => _requestSongCommand ?? (_requestSongCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RequestSongCommand)), ExecuteOnRequestSongAsync));

        private async Task ExecuteOnRequestSongAsync()
        {
            // A blank message sends nothing and leaves the page open, even if the command is run.
            if (IsMessageEmpty)
            {
                return;
            }

            // CancellationToken.None means this command never cancels the send;
            // ConfigureAwait(true) resumes on the captured context for the navigation and toast
            // that follow.
            var success = await _slackMessageService.SendSongRequestAsync(Message, CancellationToken.None).ConfigureAwait(true);

            var messageToast = success ? ResxHelper.Localize("RequestSongPageMessageSend") : ResxHelper.Localize("RequestSongPageMessageError");

            // The page is left on success and failure alike, and the toast is shown only after the
            // back navigation has been awaited.
            await DefaultGoBackAsync().ConfigureAwait(true);

            _toastMessenger.ShortAlert(messageToast);
        }
    }
}
