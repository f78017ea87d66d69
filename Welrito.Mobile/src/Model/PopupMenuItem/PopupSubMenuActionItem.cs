/*
 * A sub-menu entry that carries a string Identifier for its action.
 */
namespace Welrito.Mobile.Model.PopupMenuItem
{
    public class PopupSubMenuActionItem : PopupSubMenuItem
    {
        public string Identifier { get; set; }
    }
}
