// Stand-in for SkiaSharp.Views.Forms' touch types (not served), as the canvas code reads and makes them.
using System;

namespace SkiaSharp.Views.Forms
{
    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKTouchAction type, SKMouseButton mouseButton, SKTouchDeviceType deviceType, SKPoint location, bool inContact)
        {
            Id = id;
            ActionType = type;
            MouseButton = mouseButton;
            DeviceType = deviceType;
            Location = location;
            InContact = inContact;
        }

        public long Id { get; }

        public SKTouchAction ActionType { get; }

        public SKMouseButton MouseButton { get; }

        public SKTouchDeviceType DeviceType { get; }

        public SKPoint Location { get; }

        public bool InContact { get; }

        /// <summary>Set by a handler that used the touch.</summary>
        public bool Handled { get; set; }
    }

    public enum SKTouchAction
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Cancelled,
        Exited,
    }

    public enum SKTouchDeviceType
    {
        Touch,
        Mouse,
        Pen,
    }

    public enum SKMouseButton
    {
        Unknown,
        Left,
        Middle,
        Right,
    }
}
