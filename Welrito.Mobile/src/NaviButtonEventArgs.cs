/*
 * Event data that carries which NaviButton was pressed; the value is set once in the constructor
 * and is read-only afterwards.
 */
using System;

namespace Welrito.Mobile
{
    public class NaviButtonEventArgs : EventArgs
    {
        public NaviButtonEventArgs(NaviButton buttonPressed)
        {
            ButtonPressed = buttonPressed;
        }

        public NaviButton ButtonPressed
        {
            get;
            private set;
        }
    }
}
