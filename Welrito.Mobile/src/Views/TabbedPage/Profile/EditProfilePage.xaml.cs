/*
 * Page code-behind: the base page receives this class's NLog logger, then the XAML-declared view
 * is built.
 */
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    public partial class EditProfilePage : PrismPageWithNavigationHeaderBase
    {
        public EditProfilePage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            this.InitializeComponent();
        }
    }
}
