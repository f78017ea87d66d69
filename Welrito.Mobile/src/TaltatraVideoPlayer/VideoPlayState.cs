/*
 * Playback states, with Ended kept separate from Paused.
 */
namespace Welrito.Mobile.TaltatraVideoPlayer
{
    public enum VideoPlayState
    {
        Playing = 0,
        Paused = 1,
        Ended = 2,
    }
}
