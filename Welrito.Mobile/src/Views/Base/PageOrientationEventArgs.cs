/*
 * Event data pairing a page orientation with a width and height; all three are set once in the
 * constructor and are read-only afterwards.
 */
using System;

namespace Welrito.Mobile.Views.Base
{
    public class PageOrientationEventArgs : EventArgs
    {
        public double Width { get; }
        public double Height { get; }
        public PageOrientation Orientation { get; }

        public PageOrientationEventArgs(PageOrientation orientation, double width, double height)
        {
            Orientation = orientation;
            Width = width;
            Height = height;
        }
    }
}
