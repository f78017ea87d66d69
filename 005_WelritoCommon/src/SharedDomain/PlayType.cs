using System;

namespace Welrito.Common.SharedDomain
{
    [Serializable]
    public enum PlayType
    {
        Regular,
        RhythmGame,
        WaitMode,
        // Read by the canvas (011): the position line without offset, and piano listening
        // without the backing track.
        Visual,
        Listen30Full
    }
}
