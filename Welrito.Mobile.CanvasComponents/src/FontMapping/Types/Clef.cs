/*
 * Only treble and bass clefs exist for the font mapping.
 */
namespace Welrito.Mobile.CanvasComponents.FontMapping.Types {
    public enum Clef {
        Treble,
        Bass
    }
}
