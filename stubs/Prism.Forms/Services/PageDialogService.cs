// Stands in for Prism.Services.IPageDialogService / PageDialogService (Prism.Forms 7.2): alerts
// shown through the main page (Page.DisplayAlert, answered by the platform).
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        /// <summary>True when the accept button was chosen.</summary>
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        public virtual Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, cancelButton);
        }

        public virtual Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, acceptButton, cancelButton);
        }
    }
}
