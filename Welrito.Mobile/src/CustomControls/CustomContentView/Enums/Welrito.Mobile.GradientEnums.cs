/*
 * Directions a gradient can run: horizontal, vertical, or along either diagonal.
 */
namespace Welrito.Mobile.CustomControls.CustomContentView.Enums
{
    public enum GradientDirection
    {
        LeftToRight,
        TopToBot,

        LeftTopToRightBot,
        RightTopToLeftBot
    }
}
