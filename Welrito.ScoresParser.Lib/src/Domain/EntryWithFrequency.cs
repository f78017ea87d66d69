/*
 * Pairs a MusicXml note with a frequency value in a mutable holder.
 */
using MusicXml.Lib.Domain;

namespace Welrito.ScoresParser.Lib.Domain {
    public class EntryWithFrequency {
        public double Frequency { get; set; }
        public Note Note { get; set; }
    }
}
