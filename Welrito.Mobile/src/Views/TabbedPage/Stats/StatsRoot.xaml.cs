/*
 * Code-behind for a content view that loads its XAML layout, compiled at build time.
 */
namespace Welrito.Mobile.Views.TabbedPage.Stats
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatsRoot : Xamarin.Forms.ContentView
    {
        public StatsRoot()
        {
            // Instantiates the controls declared in the paired XAML file.
            this.InitializeComponent();
        }
    }
}
