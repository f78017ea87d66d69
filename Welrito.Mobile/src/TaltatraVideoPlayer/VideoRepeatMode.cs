/*
 * Whether a video repeats after ending: Off or On.
 */
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public enum VideoRepeatMode
    {
        Off = 0,
        On = 1,
    }
}
