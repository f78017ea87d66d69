/*
 * Page derived from BasePage; its constructor only builds the XAML layout, compiled at build time.
 */
using Welrito.Mobile.Common;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Profile;
using Welrito.Mobile.Views.Obsolete.TabbedPages;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Obsolete.TabbedPages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : BasePage
    {
        public NotificationsPage()
        {
            // Generated from the XAML, this creates the page's element tree; code using named
            // elements must follow it.
            InitializeComponent();
        }
    }
}
