/*
 * Code-behind for a content view whose layout is declared in compiled XAML.
 */
namespace Welrito.Mobile.Views.TabbedPage.Shop
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopRoot : Xamarin.Forms.ContentView
    {
        public ShopRoot()
        {
            // Creates the controls declared in the XAML.
            this.InitializeComponent();
        }
    }
}
