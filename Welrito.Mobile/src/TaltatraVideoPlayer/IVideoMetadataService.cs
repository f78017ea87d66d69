/*
 * Asynchronous duration lookup for a video URL, yielding a nullable TimeSpan.
 */
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public interface IVideoMetadataService
    {
        Task<TimeSpan?> GetVideoDurationAsync(Uri videoUrl);
    }
}
