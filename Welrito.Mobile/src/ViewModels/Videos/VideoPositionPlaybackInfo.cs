namespace Welrito.Mobile.ViewModels.Videos
{
    /// <summary>
    /// Where the user left a video page: the video last shown and its position in milliseconds.
    /// </summary>
    public class VideoPositionPlaybackInfo
    {
        public string CurrentVideoUrl { get; set; }

        public double VideoPosition { get; set; }
    }
}
