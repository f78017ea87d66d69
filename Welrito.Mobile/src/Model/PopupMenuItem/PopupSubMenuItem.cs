/*
 * Abstract data for a sub-menu entry: title, image, and flags for rounding the top and bottom
 * corners.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Model.PopupMenuItem
{
    public abstract class PopupSubMenuItem
    {
        public string Title { get; set; }

        public ImageSource ImageSource { get; set; }

        public bool HasRoundedTop { get; set; }

        public bool HasRoundedBottom { get; set; }
    }
}
