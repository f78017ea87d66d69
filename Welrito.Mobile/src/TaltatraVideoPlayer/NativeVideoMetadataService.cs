// Stands in for the platform's media metadata reader (Android MediaMetadataRetriever): no video
// decoder runs here, so a video's length read natively stays unknown (null) and
// VideoMetadataService falls back to what it can read itself.
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public class NativeVideoMetadataService : INativeVideoMetadataService
    {
        public TimeSpan? GetVideoDuration(Uri videoUrl)
        {
            return null;
        }
    }
}
