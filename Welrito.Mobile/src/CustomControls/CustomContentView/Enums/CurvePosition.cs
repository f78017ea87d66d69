/*
 * Curve position values; Bot is zero and so the default.
 */
namespace Welrito.Mobile.CustomControls.CustomContentView.Enums
{
    public enum CurvePosition
    {
        Bot,
        Top,
        Left,
        Right,
    }
}
