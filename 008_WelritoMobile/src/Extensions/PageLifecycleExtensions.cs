using Prism.AppModel;

namespace Welrito.Mobile.Extensions
{
    public static class PageLifecycleExtensions
    {
        /// <summary>
        /// True calls OnAppearing, false calls OnDisappearing; exactly one of them runs per call.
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
    }
}
