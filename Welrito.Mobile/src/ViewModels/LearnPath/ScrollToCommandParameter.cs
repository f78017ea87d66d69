using NLog;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    /// <summary>
    /// Pairs the object to scroll to with whether the scroll should be animated.
    /// </summary>
    public class ScrollToCommandParameter
    {
        public bool WithAnimation { get; }

        public object ObjectToScroll { get; }

        public ScrollToCommandParameter(object objectToScroll, bool animated = true)
        {
            ObjectToScroll = objectToScroll;
            WithAnimation = animated;
        }

        /// <summary>
        /// Scrolls the list to the object (an item of type T) and then runs the list's visibility
        /// update; a failure is logged, not thrown.
        /// </summary>
        public async Task AnimateAsync<T>(ItemsView itemsView, AsyncCommand updateVisibilityCommand, Logger logger)
            where T : class
        {
            try
            {
                if (ObjectToScroll is T item)
                {
                    await Device.InvokeOnMainThreadAsync(() => itemsView.ScrollTo(item, position: ScrollToPosition.Center, animate: WithAnimation)).ConfigureAwait(false);
                }

                if (updateVisibilityCommand != null)
                {
                    await updateVisibilityCommand.ExecuteAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "scrolling to {0} failed", ObjectToScroll);
            }
        }
    }
}
