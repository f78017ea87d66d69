/*
 * A Grid view with no logic of its own; its layout comes from the paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Helper.Songs
{
    public partial class SongCollectionFavoritesEmptyView : Grid
    {
        public SongCollectionFavoritesEmptyView()
        {
            // Loads the XAML layout; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
