/*
 * Popup page that hands the popup base a logger named for this class, then loads its XAML layout.
 */
using NLog;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Contacts
{
    public partial class ContactFormSuccessPopupPage : PrismPopupPageBase
    {
        public ContactFormSuccessPopupPage() : base(LogManager.GetCurrentClassLogger())
        {
            // Builds the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
