/*
 * Code-behind for a Prism-based page whose constructor only loads the compiled XAML layout.
 */
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreRootTabPage : PrismPageBase
    {
        public PreRootTabPage()
        {
            InitializeComponent();
        }
    }
}
