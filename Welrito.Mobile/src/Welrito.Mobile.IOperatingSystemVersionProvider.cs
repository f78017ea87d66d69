namespace Welrito.Mobile
{
    /// <summary>
    /// Util to determine current os version
    /// </summary>
    public interface IOperatingSystemVersionProvider
    {
        /// <summary>
        /// Returns the operating system version.<br />
        /// Android like this:<br />
        /// (P): Build.VERSION.Release + " " + Build.VERSION.CodeName
        /// (<P): Build.VERSION.Release<br />
        /// iOS:<br />
        /// UIDevice.CurrentDevice.SystemVersion<br />
        /// </summary>
        string DetailedOperationSystemVersionString { get; }
    }
}
