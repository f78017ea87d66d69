/*
 * Lets a view model react asynchronously to back navigation from a popup menu.
 */
namespace Welrito.Mobile.ViewModels.Base.PopupMenu
{
    public interface IPopupMenuNavigationAwareAsync
    {
        Task HandlePopupMenuBackNavigationAsync(INavigationParameters parameters);
    }
}
