/*
 * Code-behind that builds the page from its XAML and hands the base page a logger named for this
 * class.
 */
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    public partial class SettingsPage : PrismPageWithNavigationHeaderBase
    {
        public SettingsPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            // Loads the XAML markup, so its declared elements exist once construction finishes.
            InitializeComponent();
        }
    }
}
