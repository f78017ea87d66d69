using System.Collections.Generic;

namespace Welrito.Mobile.Model.PopupMenuItem
{
    /// <summary>
    /// The sub-item list is stored as passed, not copied, and keeps its given order.
    /// </summary>
    public class PopupMenuItem
    {
        public IReadOnlyList<PopupSubMenuItem> SubMenuItems { get; }

        public PopupMenuItem(IReadOnlyList<PopupSubMenuItem> subMenuItems)
        {
            SubMenuItems = subMenuItems;
        }
    }
}
