/*
 * CollectionView subclass adding an IsBouncingEnabled flag, false by default.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class CollectionViewBounceAware : CollectionView
    {
        public bool IsBouncingEnabled { get; set; } = false;
    }
}
