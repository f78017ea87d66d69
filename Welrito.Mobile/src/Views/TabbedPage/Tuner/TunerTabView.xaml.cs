/*
 * Defines the tuner tab, whose content is a TunerView wrapped in LazyViewWithParentPage and
 * assigned after the XAML is loaded.
 */
using Welrito.Mobile.CustomControls.CustomTabs;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Xamarin.Forms;
using Welrito.Mobile.Resources;
using Welrito.Mobile.CustomControls.LazyViews;

namespace Welrito.Mobile.Views.TabbedPage.Tuner
{
    public partial class TunerTabView : CustomTabView
    {
        public TunerTabView()
        {
            InitializeComponent();
            TabViewContent = new LazyViewWithParentPage<TunerView>();
        }
    }
}
