/*
 * Chooses the view for each song group item: a see-all tile when the group's IsSeeAll is set,
 * otherwise a song info view, both 149 units square. Each template is built once per selector and
 * reused for every item.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    /// <summary>
    /// Helps to select the data template for <see cref="Model.TabbedPage.Activities.BrowseSongs.SongGroupModel"/>
    /// </summary>
    public class BrowseSongPlaylistSelector : DataTemplateSelector
    {
        private readonly DataTemplate _seeAllDataTemplate;
        private readonly DataTemplate _songInfoDataTemplate;

        public BrowseSongPlaylistSelector()
        {
            // The clip rectangle matches the 149 by 149 request, so the tile's corners are rounded
            // with radius 10.
            _seeAllDataTemplate = new DataTemplate(() => new SeeAllItemView()
            {
                HeightRequest = (149),
                WidthRequest = (149),
                Clip = new Xamarin.Forms.Shapes.RoundRectangleGeometry(new CornerRadius(10), new Rect(0, 0, 149, 149))
            });
            _songInfoDataTemplate = new DataTemplate(() => new SongInfoItemView() { ItemSize = 149 });
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var realElement = item as Model.TabbedPage.Activities.BrowseSongs.SongGroupModel;
            // Items that are not song group models, including null, get no template.
            if (realElement == null)
                return null;

            return realElement.IsSeeAll ? _seeAllDataTemplate : _songInfoDataTemplate;
        }
    }
}
