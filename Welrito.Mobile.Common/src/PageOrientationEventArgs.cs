/*
 * Carries a page's orientation with its width and height as immutable event data. Undefined is the
 * enum's default zero value.
 */
using System;

namespace Welrito.Mobile.Common
{
    public enum PageOrientation
    {
        Undefined,
        Horizontal,
        Vertical,
    }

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
