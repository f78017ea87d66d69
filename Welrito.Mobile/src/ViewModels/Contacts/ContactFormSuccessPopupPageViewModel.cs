/*
 * Confirms that a lesson booking was sent. Continue runs as a busy-aware command and goes back
 * with the sent flag, which makes the form under the popup close as well.
 */
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Contacts
{
    /// <summary>
    /// Confirms a sent lesson booking; Continue closes the popup and tells the form below it that it
    /// was sent.
    /// </summary>
    public class ContactFormSuccessPopupPageViewModel : PrismPopupViewModelBase
    {
        private ICommand? _continueCommand;

        public ContactFormSuccessPopupPageViewModel(BaseServicesProvider baseServicesProvider)
            : base(baseServicesProvider.NavigationService, baseServicesProvider.PageDialogService, baseServicesProvider.DeviceService,
                baseServicesProvider.BehaviorTracker, baseServicesProvider.AuthManager, baseServicesProvider.MobileStorageFactory,
                baseServicesProvider.MainThreadService, LogManager.GetCurrentClassLogger(), baseServicesProvider.EnvironmentProvider)
        {
        }

        /// <summary>
        /// The true value under ContactFormSentParamKey is what
        /// ContactFormPageViewModel.OnNavigatedTo checks before it leaves the form.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(),
            () => GoBackAsync(new NavigationParameters { { ContactFormPageViewModel.ContactFormSentParamKey, true } }));
    }
}
