/*
 * An explanation entry that also carries the MIDI note number parsed from an image URL query,
 * titled with the TuneCalibrationPageTitle resource.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;

namespace Welrito.Mobile.Model.LearnPath.Tuner
{
    public class ViolinTunerEntryModel : ExplanationModel
    {
        public int MidiNote { get; }

        public ViolinTunerEntryModel(ClientExplanation explanation, Guid currentInstrumentGroupId, int midiNote) : base(explanation, currentInstrumentGroupId)
        {
            MidiNote = midiNote;
            Title = ResxHelper.Localize("TuneCalibrationPageTitle");
        }
    }
}
