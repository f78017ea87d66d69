/*
 * Code-behind for a page with a navigation header that loads its XAML and then registers the
 * EnergyOverview element with the base page.
 */
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.DataPages.AllStats;
using Welrito.Mobile.Views.Helper;
using Welrito.Mobile.Views.TabbedPage;
using Welrito.Mobile.Views.TabbedPage.Energy;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class EnergyEmptyPage : PrismPageWithNavigationHeaderBase
    {
        public EnergyEmptyPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because the EnergyOverview field for a named
            // XAML element is only assigned when the XAML loads.
            RegisterSkiaComponent(EnergyOverview);
        }
    }
}
