namespace Welrito.Mobile.ViewModels.LearnPath
{
    /// <summary>
    /// Pairs the object to scroll to with whether the scroll should be animated.
    /// </summary>
    public class ScrollToCommandParameter
    {
        public bool WithAnimation { get; }

        public object ObjectToScroll { get; }

        public ScrollToCommandParameter(object objectToScroll, bool withAnimation)
        {
            ObjectToScroll = objectToScroll;
            WithAnimation = withAnimation;
        }
    }
}
