namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    /// <summary>
    /// A song group with its cell in the playlist page's grid.
    /// </summary>
    public class GridSongGroupModel : SongGroupModel
    {
        public GridSongGroupModel(SongGroupModel songGroupModel, int column, int row)
            : base(songGroupModel)
        {
            Column = column;
            Row = row;
        }

        public int Column { get; }

        public int Row { get; }
    }
}
