/*
 * Popup menu entry identified by a string Identifier.
 */
namespace Welrito.Mobile.Model.PopupMenuItem
{
    public class PopupMenuActionItem : PopupMenuItem
    {
        public string Identifier { get; set; }
    }
}
