/*
 * Code-behind for a page whose XAML is compiled ahead of time and which inherits a
 * navigation-header page base; its only logic is a constructor that builds the page from its
 * markup.
 */
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Prism.Navigation.Xaml;
using Welrito.Mobile.Common.Logging;
using Welrito.Mobile.CustomControls.Buttons.Validation;
using Welrito.Mobile.CustomControls.TableView;
using Welrito.Mobile.CustomControls.TableView.Behaviors;
using Welrito.Mobile.CustomControls.TableView.DeviceInfos;
using Welrito.Mobile.CustomControls.TableView.DeviceInfos.Base;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.ViewModels.PopupPage.Popups.Base;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.PopupPage.Popups.Base;
using Xamarin.Forms.Xaml;
using Styles = Welrito.Mobile.Resources.Colors.Styles;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchSongsPage : PrismPageWithNavigationHeaderBase
    {
        public SearchSongsPage()
        {
            // InitializeComponent is generated from the XAML and must run before any element named
            // in the markup is used.
            this.InitializeComponent();
        }
    }
}
