/*
 * Memory cache limit for FFImageLoading: 15 × 1024 × 1024 = 15,728,640 bytes.
 */
namespace Welrito.Mobile.Constants
{
    public static class MemoryCacheSizeConstants
    {
        public const int MaxFFImageLoadingCacheSizeInBytes = 1024 * 1024 * 15; // 15 MB
    }
}
