namespace Welrito.Mobile
{
    /// <summary>
    /// The operating system's own version text.
    /// </summary>
    public class OperatingSystemVersionProvider : IOperatingSystemVersionProvider
    {
        public string DetailedOperationSystemVersionString => Environment.OSVersion.VersionString;
    }
}
