/*
 * Immutable on-screen rectangle of an element in native pixels, which TutorialView turns into the
 * overlay's hole and checks against the display height.
 */
namespace Welrito.Mobile.CustomControls.TutorialView.UILocationFetcher
{
    public class NativeUILocationInfo
    {
        public float X { get; }
        public float Y { get; }
        public float Width { get; }
        public float Height { get; }

        public NativeUILocationInfo(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
