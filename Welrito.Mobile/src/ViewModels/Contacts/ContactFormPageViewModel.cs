/*
 * Runs the lesson-booking form: each field is bound to a property, and Continue sets an error flag
 * for every field that is empty or invalid. Only when all fields pass does it create the booking
 * ticket through the ticket manager, track the request and open the success popup. When the popup
 * closes, it goes back with ContactFormSentParamKey set, and OnNavigatedTo then leaves the form
 * too.
 */
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Contacts.TicketManager;

namespace Welrito.Mobile.ViewModels.Contacts
{
    /// <summary>
    /// Booking form for a lesson with an online tutor. Continue checks every field, creates a
    /// lesson-booking ticket and shows the success popup; closing that popup leaves the form.
    /// </summary>
    public class ContactFormPageViewModel : PrismViewModelBase, INavigatedAware
    {
        /// <summary>
        /// Shared with ContactFormSuccessPopupPageViewModel, which puts it with the value true into
        /// the parameters it goes back with.
        /// </summary>
        public const string ContactFormSentParamKey = "ContactFormSentParamKey";

        private readonly IZendeskTicketManager _zendeskTicketManager;
        private readonly EmailValidator _emailValidator = new EmailValidator();

        private bool _isChildrenChecked;
        private bool _isAdultChecked;
        private bool _isParentChecked;
        private bool _isOptionsError;
        private string? _name;
        private bool _isNameError;
        private string? _country;
        private bool _isCountryError;
        private string? _phoneNumber;
        private bool _isPhoneNumberError;
        private string? _emailAddress;
        private bool _isEmailAddressError;
        private ICommand? _continueCommand;

        public ContactFormPageViewModel(BaseServicesProvider baseServicesProvider, IZendeskTicketManager zendeskTicketManager)
            : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
        {
            _zendeskTicketManager = zendeskTicketManager;

            // A signed-in user's e-mail address fills the field in advance. A null or blank
            // address leaves the field empty.
            if (!string.IsNullOrWhiteSpace(App.User?.Email))
            {
                _emailAddress = App.User.Email;
            }
        }

        public bool IsChildrenChecked { get => _isChildrenChecked; set => SetProperty(ref _isChildrenChecked, value); }
        public bool IsAdultChecked { get => _isAdultChecked; set => SetProperty(ref _isAdultChecked, value); }
        public bool IsParentChecked { get => _isParentChecked; set => SetProperty(ref _isParentChecked, value); }
        public bool IsOptionsError { get => _isOptionsError; private set => SetProperty(ref _isOptionsError, value); }

        public string? Name { get => _name; set => SetProperty(ref _name, value); }
        public bool IsNameError { get => _isNameError; private set => SetProperty(ref _isNameError, value); }

        public string? Country { get => _country; set => SetProperty(ref _country, value); }
        public bool IsCountryError { get => _isCountryError; private set => SetProperty(ref _isCountryError, value); }

        public string? PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        public bool IsPhoneNumberError { get => _isPhoneNumberError; private set => SetProperty(ref _isPhoneNumberError, value); }

        public string? EmailAddress
        {
            get => _emailAddress;
            set
            {
                if (SetProperty(ref _emailAddress, value))
                {
                    // EmailAddressErrorMessage is computed from EmailAddress, so it has to be
                    // announced whenever the address changes.
                    RaisePropertyChanged(nameof(EmailAddressErrorMessage));
                }
            }
        }

        public bool IsEmailAddressError { get => _isEmailAddressError; private set => SetProperty(ref _isEmailAddressError, value); }

        public string? EmailAddressErrorMessage
        {
            get
            {
                // A blank address gives the required message, a malformed one gives the not-valid
                // message, and a valid address gives null, which Continue reads as no error.
                if (string.IsNullOrWhiteSpace(EmailAddress))
                    return ResxHelper.Localize("EmailRequiredErrorMessage");
                return _emailValidator.IsValidEmail(EmailAddress) ? null : ResxHelper.Localize("EmailNotValidErrorMessage");
            }
        }

        /// <summary>
        /// The chosen option, as sent in the ticket's type of person.
        /// </summary>
        private string? TypeOfPerson =>
            IsChildrenChecked ? "children" : IsAdultChecked ? "adult" : IsParentChecked ? "parent" : null;

        /// <summary>
        /// The command is built on first use and then cached. BusinessAwareDelegateCommand already
        /// refuses a second run while this one is going, and !IsBusy also blocks it while something
        /// else has made the view model busy.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            // TypeOfPerson checks the options in order children, adult, parent, so if children and
            // adult are both checked, "children" is sent. The flag is set only when none is
            // checked.
            IsOptionsError = TypeOfPerson == null;
            IsNameError = string.IsNullOrWhiteSpace(Name);
            IsCountryError = string.IsNullOrWhiteSpace(Country);
            IsPhoneNumberError = string.IsNullOrWhiteSpace(PhoneNumber);
            IsEmailAddressError = EmailAddressErrorMessage != null;
            // Every flag is set before this check, so a single tap marks all the wrong fields at
            // once rather than only the first.
            if (IsOptionsError || IsNameError || IsCountryError || IsPhoneNumberError || IsEmailAddressError)
                return;

            NotifyBusyStart();
            try
            {
                // The null-forgiving operators rely on the checks above. If the call throws, the
                // finally still ends the busy state, the popup is not opened, and
                // BusinessAwareDelegateCommand shows the general error.
                await _zendeskTicketManager.CreateLessonBookingTicketAsync(EmailAddress!.Trim(), Name!.Trim(), PhoneNumber!.Trim(),
                    TypeOfPerson!, Country!.Trim()).ConfigureAwait(true);
            }
            finally
            {
                NotifyBusyEnd();
            }

            // This event is logged only after the ticket was created, unlike the command name,
            // which is logged on every run.
            Track("lesson_booking_requested");
            await NavigateAsync("ContactFormSuccessPopupPage").ConfigureAwait(true);
        }, () => !IsBusy);

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// The form leaves only when the flag is present and true. Any other return to this page
        /// keeps it open.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Back from the success popup: the booking is sent, so the form is left as well.
            if (parameters.TryGetValue(ContactFormSentParamKey, out bool sent) && sent)
            {
                GoBackAsync();
            }
        }
    }
}
