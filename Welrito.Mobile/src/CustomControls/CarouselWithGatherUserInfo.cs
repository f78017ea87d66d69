/*
 * CarouselView subclass that only adds a settable HasNotch flag.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class CarouselWithGatherUserInfo : CarouselView
    {
        public bool HasNotch { get; set; }
    }
}
