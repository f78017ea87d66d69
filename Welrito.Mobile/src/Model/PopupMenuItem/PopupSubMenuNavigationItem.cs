/*
 * A sub-menu entry holding a navigation target name and the Prism parameters to navigate with.
 */
using Prism.Navigation;

namespace Welrito.Mobile.Model.PopupMenuItem
{
    public class PopupSubMenuNavigationItem : PopupSubMenuItem
    {
        public string NavigationTarget { get; set; }

        public INavigationParameters NavigationParameters { get; set; }
    }
}
