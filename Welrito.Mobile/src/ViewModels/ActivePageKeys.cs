namespace Welrito.Mobile.ViewModels
{
    /// <summary>
    /// Pages navigated to by name: each member's name is the registered page name.
    /// </summary>
    public enum ActivePageKeys
    {
        FriendsPage,
        InstrumentSelectionPage,
        MainPage,
        ProfilePage,
        TrackDetailPagePopupMenu
    }
}
