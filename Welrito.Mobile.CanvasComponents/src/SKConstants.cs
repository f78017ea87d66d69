/*
 * Holds a shared read-only flag, set to true, for enabling antialiasing.
 */
namespace Welrito.Mobile.CanvasComponents
{
    public static class SKConstants
    {
        public static readonly bool UseAntialiasing = true;
    }
}
