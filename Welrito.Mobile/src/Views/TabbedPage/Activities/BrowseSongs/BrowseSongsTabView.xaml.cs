/*
 * Code-behind for a CustomTabView subclass that only loads its XAML-defined layout when
 * constructed.
 */
using Welrito.Mobile.CustomControls.CustomTabs;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.ViewModels.TabbedPage;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    public partial class BrowseSongsTabView : CustomTabView
    {
        public BrowseSongsTabView()
        {
            // Elements named in the paired XAML are null until this generated call has run.
            InitializeComponent();
        }
    }
}
