using System;

namespace Welrito.Mobile.Model
{
    /// <summary>
    /// One video for the video page: its address, preview image, text and whether the page goes
    /// on by itself when it ends.
    /// </summary>
    public class VideoModel
    {
        public VideoModel(Uri videoUrl, string imageUrl, string description, bool isAutoContinue)
        {
            VideoUrl = videoUrl;
            ImageUrl = imageUrl;
            Description = description;
            IsAutoContinue = isAutoContinue;
        }

        public Uri VideoUrl { get; }

        public string ImageUrl { get; }

        public string Description { get; }

        public bool IsAutoContinue { get; }
    }
}
