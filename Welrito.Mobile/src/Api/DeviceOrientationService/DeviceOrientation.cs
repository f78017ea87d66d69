namespace Welrito.Mobile.Api.DeviceOrientationService
{
    /// <summary>
    /// Bit values, so orientations can be combined with bitwise OR; Undefined is zero and matches
    /// no set flag.
    /// </summary>
    public enum DeviceOrientation
    {
        /// <summary>
        /// The undefined orientation.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The landscape left and right orientation.
        /// </summary>
        Landscape = 1 << 0,
        /// <summary>
        /// The portrait orientation.
        /// </summary>
        Portrait = 1 << 1,
        /// <summary>
        /// The landscape right orientation only.
        /// </summary>
        LandscapeFlipped = 1 << 2,
        /// <summary>
        /// The portrait upside down orientation only.
        /// </summary>
        PortraitFlipped = 1 << 3
    }
}
