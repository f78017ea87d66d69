/*
 * Code-behind of the non-subscriber song tab view; it only loads the XAML layout.
 */
using Welrito.Mobile.CustomControls.CustomTabs;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    public partial class NonPremiumBrowseSongsTabView : CustomTabView
    {
        public NonPremiumBrowseSongsTabView()
        {
            InitializeComponent();
        }
    }
}
