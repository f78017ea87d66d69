namespace Welrito.Mobile
{
    /// <summary>
    /// As a const, the value is compiled into callers; rebuild them after changing it.
    /// </summary>
    public static class AndroidNotchHandling
    {
        /// <summary>
        /// Set this flag to false to turn off notch handling code
        /// </summary>
        public const bool Enabled = false;
    }
}
