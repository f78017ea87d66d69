/*
 * Exposes the animation direction used by a subscription offer view.
 */
using Welrito.Mobile.Views.Subscription;

namespace Welrito.Mobile.Interfaces.UI
{
    public interface IOfferSubscriptionAnimation
    {
        AnimationDirection AnimationDirection { get; }
    }
}
