using System;

namespace Welrito.Common.SharedDomain
{
    [Serializable]
    public enum PlayType
    {
        Regular,
        RhythmGame,
        WaitMode,
        // Read by the canvas (Welrito.Mobile.CanvasComponents): the position line without offset, and piano listening
        // without the backing track.
        Visual,
        Listen30Full,
        // Named by the play screens (Welrito.Mobile): note picker, rhythm tapping, free and play-along modes.
        Control,
        ControlWithFixedPlayType,
        Rhythm,
        FreePlay,
        PlayAlong,
        AudioPlayAlong,
        Classification,
        IntervalRecognition
    }
}
