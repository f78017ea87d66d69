/*
 * Supplies the start, stop and sound icons as text strings.
 */
namespace Welrito.Mobile.CanvasComponents.Resources {
    public interface IFontIcons {
        public string StartText { get; }
        public string StopText { get; }
        public string SoundText { get; }
    }
}
