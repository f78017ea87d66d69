namespace Welrito.Mobile.Helper
{
    public static class VideoHelper
    {
        /// <summary>
        /// Address of a video shipped with the app, e.g. "AppIntroVideo.mp4".
        /// </summary>
        public static Uri GetVideoLocally(string fileName)
        {
            return new Uri($"ms-appx:///{fileName}");
        }
    }
}
