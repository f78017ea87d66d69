/*
 * One touch-move sample: its timestamp and absolute distance along the axis.
 */
using System;

namespace Welrito.Mobile.CanvasComponents.SkiaScroller;

public class ScrollVelocityEntry
{
    public DateTime ScrolledTime { get; set; }
    public float Distance { get; set; }
}
