using Xamarin.Forms;

namespace Welrito.Mobile.Extensions
{
    public static class ViewAnimationExtensions
    {
        /// <summary>
        /// Scales the view to scale under the given animation name, so starting it again replaces
        /// the running one; the result is false when the animation was cancelled.
        /// </summary>
        public static Task<bool> ScaleToAsync(this VisualElement view, double scale, string animationName, uint length = 250, Easing easing = null)
        {
            var completion = new TaskCompletionSource<bool>();
            view.AbortAnimation(animationName);
            view.Animate(animationName, value => view.Scale = value, view.Scale, scale, length: length, easing: easing ?? Easing.Linear,
                finished: (_, cancelled) => completion.TrySetResult(!cancelled));
            return completion.Task;
        }
    }
}
