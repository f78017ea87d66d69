using System.Collections.Generic;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.PopupMenuItem
{
    /// <summary>
    /// The sub-item list is stored as passed, not copied, and keeps its given order.
    /// </summary>
    public class PopupMenuItem
    {
        public IReadOnlyList<PopupSubMenuItem> SubMenuItems { get; }

        /// <summary>
        /// The entry's text and icon in the popup menu.
        /// </summary>
        public string Title { get; set; }

        public ImageSource ImageSource { get; set; }

        /// <summary>
        /// A plain entry, with no sub menu.
        /// </summary>
        public PopupMenuItem()
        {
        }

        public PopupMenuItem(IReadOnlyList<PopupSubMenuItem> subMenuItems)
        {
            SubMenuItems = subMenuItems;
        }
    }
}
