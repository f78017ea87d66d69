/*
 * Popup menu entry holding a Prism navigation target and the parameters to send with it.
 */
using Prism.Navigation;

namespace Welrito.Mobile.Model.PopupMenuItem
{
    public class PopupMenuNavigationItem : PopupMenuItem
    {
        public string NavigationTarget { get; set; }
        
        public INavigationParameters NavigationParameters { get; set; }
    }
}
