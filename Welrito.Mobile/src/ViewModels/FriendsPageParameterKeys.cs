namespace Welrito.Mobile.ViewModels
{
    /// <summary>
    /// Navigation parameter names the friends page is opened with.
    /// </summary>
    public enum FriendsPageParameterKeys
    {
        IsExploreActive
    }
}
