/*
 * Runs the contact form. Email and Message are bound fields, and CanSubmitFeedback is announced
 * again whenever either one changes. The two validate commands set the error text for one field
 * each, and SendFeedbackCommand checks both fields before it sends the inquiry through the message
 * service. A failed send shows an error toast and keeps the page and its text. A successful one
 * tracks the event, goes back, and then shows the sent toast.
 */
using System.Threading;
using System.Windows.Input;
using NLog;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.SlackService;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Contacts
{
    /// <summary>
    /// Contact form: an optional e-mail address and a required message, sent as a contact inquiry
    /// through the Slack message service. A toast tells whether it was sent; on success the page
    /// closes.
    /// </summary>
    public class ContactUsPageViewModel : PrismViewModelBase
    {
        private readonly ISlackMessageService _slackMessageService;
        private readonly IToastMessenger _toastMessenger;
        private readonly EmailValidator _emailValidator = new EmailValidator();

        private string? _email;
        private string? _emailErrorMessage;
        private string? _message;
        private string? _messageErrorMessage;
        private ICommand? _validateEmailCommand;
        private ICommand? _validateMessageCommand;
        private ICommand? _sendFeedbackCommand;

        public ContactUsPageViewModel(BaseServicesProvider baseServicesProvider, ISlackMessageService slackMessageService,
            IToastMessenger toastMessenger)
            : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
        {
            _slackMessageService = slackMessageService;
            _toastMessenger = toastMessenger;
            // A signed-in user's e-mail address fills the field in advance. The address may be
            // null, which is allowed because it is optional.
            _email = App.User?.Email;
        }

        public string? Email
        {
            get => _email;
            set
            {
                // CanSubmitFeedback depends on both Email and Message, so a change to either must
                // announce it.
                if (SetProperty(ref _email, value))
                    RaisePropertyChanged(nameof(CanSubmitFeedback));
            }
        }

        public string? EmailErrorMessage
        {
            get => _emailErrorMessage;
            private set
            {
                // IsEmailError is derived from this text, so a change here has to announce it as
                // well.
                if (SetProperty(ref _emailErrorMessage, value))
                    RaisePropertyChanged(nameof(IsEmailError));
            }
        }

        public bool IsEmailError => EmailErrorMessage != null;

        public string? Message
        {
            get => _message;
            set
            {
                if (SetProperty(ref _message, value))
                    RaisePropertyChanged(nameof(CanSubmitFeedback));
            }
        }

        public string? MessageErrorMessage
        {
            get => _messageErrorMessage;
            private set
            {
                if (SetProperty(ref _messageErrorMessage, value))
                    RaisePropertyChanged(nameof(IsMessageError));
            }
        }

        public bool IsMessageError => MessageErrorMessage != null;

        /// <summary>
        /// A message is required; the e-mail address may be empty but not malformed.
        /// </summary>
        public bool CanSubmitFeedback => !string.IsNullOrWhiteSpace(Message) && GetEmailError() == null;

        /// <summary>
        /// This sets the error text only when the command runs. Typing alone changes
        /// CanSubmitFeedback but leaves the shown error as it was.
        /// </summary>
        public ICommand ValidateEmailCommand => _validateEmailCommand ??=
            new BusinessAwareDelegateCommand(this, GetCommandName(), () => { EmailErrorMessage = GetEmailError(); });

        public ICommand ValidateMessageCommand => _validateMessageCommand ??=
            new BusinessAwareDelegateCommand(this, GetCommandName(), () => { MessageErrorMessage = GetMessageError(); });

        /// <summary>
        /// Both checks run again here, so a send without any earlier validation still shows every
        /// error.
        /// </summary>
        public ICommand SendFeedbackCommand => _sendFeedbackCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            EmailErrorMessage = GetEmailError();
            MessageErrorMessage = GetMessageError();
            if (IsEmailError || IsMessageError)
                return;

            NotifyBusyStart();
            bool sent;
            try
            {
                // A missing address is sent as an empty string. A thrown exception skips the
                // toasts and is shown as the general error by BusinessAwareDelegateCommand.
                sent = await _slackMessageService.SendContactInquiriesAsync(Email?.Trim() ?? "", Message!.Trim(), CancellationToken.None)
                    .ConfigureAwait(true);
            }
            finally
            {
                NotifyBusyEnd();
            }

            // A false result from the service counts as a failure without an exception. The page
            // stays open so the message can be sent again.
            if (!sent)
            {
                _toastMessenger.ShortAlert(ResxHelper.Localize("ContactUsPageMessageError"));
                return;
            }

            Track("contact_us_sent");
            // The sent toast comes after leaving the page, so it appears over the page below.
            await GoBackAsync().ConfigureAwait(true);
            _toastMessenger.ShortAlert(ResxHelper.Localize("ContactUsPageMessageSent"));
        }, () => !IsBusy);

        private string? GetEmailError() =>
            string.IsNullOrWhiteSpace(Email) || _emailValidator.IsValidEmail(Email.Trim())
                ? null
                : ResxHelper.Localize("EmailNotValidErrorMessage");

        private string? GetMessageError() =>
            string.IsNullOrWhiteSpace(Message) ? ResxHelper.Localize("MessageRequiredErrorMessage") : null;
    }
}
