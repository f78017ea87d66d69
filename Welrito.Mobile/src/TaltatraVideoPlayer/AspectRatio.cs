/*
 * Video scaling modes: fit inside the bounds or fill them.
 */
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public enum AspectRatio
    {
        Fit = 0,
        Fill = 1,
    }
}
