namespace Welrito.Mobile.ViewModels
{
    /// <summary>
    /// Navigation parameter names shared by several pages ("EntryModel": the entry to show or play).
    /// </summary>
    public enum NavigationParameterKeys
    {
        EntryModel
    }
}
