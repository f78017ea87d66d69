using System.Windows.Input;
using NLog;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Contacts
{
    /// <summary>
    /// Info page about lessons with an online tutor; Continue opens the contact form for booking one.
    /// </summary>
    public class OnlineTutorInfoPageViewModel : PrismViewModelBase
    {
        private ICommand? _continueCommand;

        public OnlineTutorInfoPageViewModel(BaseServicesProvider baseServicesProvider)
            : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
        {
        }

        public string Discount => ResxHelper.Localize("OnlineTutorInfoDiscount");

        public ICommand ContinueCommand => _continueCommand ??=
            new BusinessAwareDelegateCommand(this, GetCommandName(), () => NavigateAsync("ContactFormPage"));
    }
}
