using System;

namespace Welrito.Common.SharedDomain
{
    [Serializable]
    public enum PlayType
    {
        Regular,
        RhythmGame,
        WaitMode
    }
}
