/*
 * Code-behind for a Grid whose contents are declared in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SeeAllItemView : Grid
{
    public SeeAllItemView()
    {
        // Creates the XAML-declared children; named elements are unset before this runs.
        InitializeComponent();
    }
}
