/*
 * Carries what a violin tuner gets at start: the continue and change-note commands, whether
 * changing notes is allowed, an optional MIDI note and a flag for hiding continue.
 */
using System.Windows.Input;

namespace Welrito.Mobile.CustomControls.Tuner;

public class ViolinTunerInitializeCommandParameter
{
    public ICommand ContinueCommand { get; set; }

    public ICommand ChangeNoteCommand { get; set; }

    public bool ChangingNoteAllowed { get; set; }

    public int? MidiNote { get; set; }

    public bool Hidecontinue { get; set; }
}
