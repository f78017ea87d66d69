using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Subscription
{
    /// <summary>
    /// The offer card springs up from half its size and shrinks away when closed.
    /// </summary>
    public class OfferSubscriptionPopupPageAnimation : ScaleAnimation
    {
        public OfferSubscriptionPopupPageAnimation()
        {
            ScaleIn = 0.5;
            ScaleOut = 0.5;
            DurationIn = 400;
            EasingIn = Easing.SpringOut;
        }
    }
}
