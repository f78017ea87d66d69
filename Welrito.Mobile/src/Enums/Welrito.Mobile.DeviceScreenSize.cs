namespace Welrito.Mobile.Enums
{
    /// <summary>
    /// Based on the <see cref="Helper.DeviceScreenSizeDeterminer"/>.
    /// </summary>
    public enum DeviceScreenSize
    {
        /// <summary>
        /// Ordered smallest to largest, so comparisons like size &gt;= Medium work.
        /// </summary>
        Small,
        Medium,
        Large
    }
}
