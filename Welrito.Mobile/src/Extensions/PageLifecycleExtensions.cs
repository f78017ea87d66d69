/*
 * Turns a single active flag into the matching lifecycle call, with true invoking OnAppearing and
 * false invoking OnDisappearing. One overload serves pages and the other serves lazily loaded
 * views, so callers can forward activation changes without branching themselves.
 */
using Prism.AppModel;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.Extensions
{
    public static class PageLifecycleExtensions
    {
        /// <summary>
        /// Each invocation makes exactly one of the two calls, and a repeated flag repeats that
        /// call.
        /// </summary>
        public static void SendOnAppearingOrDisappearing(this IPageLifecycleAware pageLifecycleAware, bool isActive)
        {
            if (isActive)
            {
                pageLifecycleAware.OnAppearing();
            }
            else
            {
                pageLifecycleAware.OnDisappearing();
            }
        }

        /// <summary>
        /// The same for lazily loaded views and their view models.
        /// </summary>
        public static void SendOnAppearingOrDisappearing(this ILazyViewLifecycleAware lazyViewLifecycleAware, bool isActive)
        {
            if (isActive)
            {
                lazyViewLifecycleAware.OnAppearing();
            }
            else
            {
                lazyViewLifecycleAware.OnDisappearing();
            }
        }
    }
}
