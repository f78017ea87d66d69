/*
 * Settable video status and duration, plus a callback for when video preparation completes.
 */
using System;

namespace Welrito.Mobile.CustomControls.VideoPlayer
{
    public interface IVideoPlayerController
    {
        VideoStatus Status { get; set; }

        TimeSpan Duration { get; set; }

        Action PreparingVideoCompletedHandler { get; set; }
    }
}
