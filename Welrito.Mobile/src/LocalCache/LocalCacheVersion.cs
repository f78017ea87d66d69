/*
 * Holds a settable current cache version beside a fixed minimum of 2.
 */
namespace Welrito.Mobile.LocalCache
{
    public class LocalCacheVersion
    {
        public const int MinimumVersion = 2;
        public int CurrentVersion { get; set; }
    }
}
