/*
 * Names the navigation buttons a page can show and the signature of their press handler.
 */
namespace Welrito.Mobile
{
    public enum NaviButton
    {
        Ok,
        NOk,
        Next
    }

    public delegate void NaviButtonPressedEventHandler(object sender, NaviButtonEventArgs e);
}
