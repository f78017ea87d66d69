/*
 * Playback states; NotReady is zero, so a default value means not ready.
 */
namespace Welrito.Mobile.CustomControls.VideoPlayer
{
    public enum VideoStatus
    {
        NotReady,
        Playing,
        Paused,
    }
}
