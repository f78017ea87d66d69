/*
 * Reads a video duration from a URL synchronously, returning a nullable TimeSpan.
 */
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public interface INativeVideoMetadataService
    {
        TimeSpan? GetVideoDuration(Uri videoUrl);
    }
}
