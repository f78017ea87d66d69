/*
 * Holds the settings for one tuner note: its MIDI note number and name, the text and image for
 * each tuning state from too low through in tune, a default text and image, and a sound source.
 */
namespace Welrito.Mobile.CustomControls.Tuner;

public class ViolinTunerConfig
{
    public int MidiNote { get; set; }

    public string NoteName { get; set; }

    public string TooHighText { get; set; }

    public string TooHighImageSource { get; set; }

    public string TooLowText { get; set; }

    public string TooLowImageSource { get; set; }

    public string LittleBitTooHighText { get; set; }

    public string LittleBitTooHighImageSource { get; set; }

    public string LittleBitTooLowText { get; set; }

    public string LittleBitTooLowImageSource { get; set; }

    public string DefaultText { get; set; }

    public string DefaultImageSource { get; set; }

    public string InTuneText { get; set; }

    public string InTuneImageSource { get; set; }

    public string SoundSource { get; set; }
}
