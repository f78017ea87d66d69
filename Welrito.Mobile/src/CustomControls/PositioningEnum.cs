/*
 * Placement choices Top, Center, Bottom; Top is zero and so the default.
 */
namespace Welrito.Mobile.CustomControls
{
    public enum PositioningEnum
    {
        Top,
        Center,
        Bottom,
    }
}
