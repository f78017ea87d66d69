/*
 * Whenever any property changes in stack-layout mode, this song collection looks up the descendant
 * stack layout named BindableStackLayout and sets a favorites empty view on it.
 */
using System.ComponentModel;
using Welrito.Mobile.CustomControls.Util;
using Welrito.Mobile.Views.TabbedPage;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Helper.Songs
{
    public class SongCollectionFavorites : SongCollection

    {
        public SongCollectionFavorites()
        {
            PropertyChanged += SongCollectionFavorites_PropertyChanged;
        }

        private void SongCollectionFavorites_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other display modes return early.
            if (DisplayMode != DisplayMode.StackLayout)
                return;

            var stackLayout = LayoutSearchUtil.FindElementRecursively<StackLayout>(this, "BindableStackLayout");
            // If no layout is found, nothing is set, and the next property change retries the
            // lookup.
            if (null == stackLayout)
                return;

            // A new empty view is created on each matching change.
            BindableLayout.SetEmptyView(stackLayout, new SongCollectionFavoritesEmptyView());
        }
    }
}
