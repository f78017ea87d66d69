/*
 * Flag bits for arc direction; Top, Left and CornerUp equal None, meaning their bit is clear.
 */
using System;

namespace Welrito.Mobile.CampaignPath.TangentArc
{
    [Flags]
    public enum TangentArcFlags
    {
        None = 0,
        Top = 0,
        Left = 0,
        CornerUp = 0,

        Down = 1 << 0,
        Right = 1 << 1,
        CornerDown = 1 << 2,
    }
}
