/*
 * Lists the two corner directions an animation can take in the subscription views.
 */
namespace Welrito.Mobile.Views.Subscription
{
    public enum AnimationDirection
    {
        TopLeft,

        TopRight,
    }
}
