namespace Welrito.Mobile.CustomControls.VideoPlayer
{
    //
    // Summary:
    //     Video Aspect Types that Media Element supports
    public enum VideoAspect
    {
        /// <summary>
        /// The video fills the MediaElement, preserving aspect ratio, sacrificing aspect ratio might necessary
        /// </summary>
        AspectFit,

        /// <summary>
        /// Maintain the aspect ratio, filling the MediaElement even if that means extending the bounds.
        /// </summary>
        AspectFill,

        /// <summary>
        /// The aspect ratio is not maintained but the video fills the whole element.
        /// </summary>
        Fill,
    }
}
