/*
 * Seven note lengths, ordered from Full down to SixtyFourth.
 */
namespace Welrito.Mobile.CanvasComponents.Entry
{
    public enum CanvasEntryLength
    {
        Full,
        Half,
        Quarter,
        Eighth,
        Sixteenth,
        ThirtySecond,
        SixtyFourth
    }
}
