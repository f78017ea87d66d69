/*
 * Whether a slider's value is shown as a plain number or as a time.
 */
namespace Welrito.Mobile.CustomControls.Slider
{
    public enum SliderDisplay
    {
        Number, Time
    }
}
