/*
 * Supplies the profile tab's content: the constructor loads the XAML, then sets the tab's content
 * to a LazyViewWithParentPage<Profile> wrapper.
 */
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Views.TabbedPage.Profile;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Welrito.Mobile.CustomControls.CustomTabs;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileTabView : CustomTabView
    {
        public ProfileTabView()
        {
            InitializeComponent();

            // Set after InitializeComponent, so this value replaces any TabViewContent the XAML
            // might assign.
            TabViewContent = new LazyViewWithParentPage<Profile>();
        }
    }
}
