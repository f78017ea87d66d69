/*
 * Code-behind for a XAML-compiled content view whose constructor loads its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Welrito.Mobile.Resources;
namespace Welrito.Mobile.Views.Helper.Songs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SongEntryViewColLabels : ContentView
    {
        public SongEntryViewColLabels()
        {
            // Builds the children declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
