namespace Welrito.Mobile.CustomControls.Buttons.WithConfig
{
    /// <summary>
    /// Colors and font size follow from the size, so this is called again after each resize.
    /// </summary>
    public interface ISizeChangedAware
    {
        /// <summary>
        /// Based on passed width and height - it will setup start and end color and the default font size
        /// </summary>
        void SizeChanged(double width, double height);
    }
}
