using System.Collections.Generic;

namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// A note or rest as written. Chord tones are not measure elements of their own: they hang on
    /// the preceding note's ChordNotes and have IsChordTone set. Pitch is null for rests.
    /// </summary>
    public class Note
    {
        private static readonly int[] SemitonesFromC = { 9, 11, 0, 2, 4, 5, 7 }; // A..G

        public string Id { get; set; }
        public string Type { get; set; }
        public int Duration { get; set; }
        /// <summary>
        /// Written length in 64th notes from Type and dots (a quarter is 16, a dotted quarter 24);
        /// a note without a type gets its length from Duration and the divisions.
        /// </summary>
        public int DurationIn64th { get; set; }
        public int Voice { get; set; } = 1;
        public int NumberOfDots { get; set; }
        public double DefaultX { get; set; }
        public bool IsRest { get; set; }
        public bool IsMeasureRest { get; set; }
        public bool IsChordTone { get; set; }
        public List<Note> ChordNotes { get; } = new List<Note>();
        public Pitch Pitch { get; set; }
        public Accidental? Accidental { get; set; }
        public Stem Stem { get; set; }
        /// <summary>
        /// Beam state per beam level, the levels numbered from 1.
        /// </summary>
        public IDictionary<int, BeamValue> Beams { get; } = new Dictionary<int, BeamValue>();
        public Notations Notations { get; } = new Notations();
        public TimeModifications TimeModifications { get; set; }
        public Dynamics Dynamics { get; set; }

        /// <summary>
        /// MIDI number of the written pitch (C4 is 60, A4 is 69); 0 for a rest or a note without
        /// pitch.
        /// </summary>
        public int MidiNote
        {
            get
            {
                if (IsRest || Pitch == null || Pitch.Step < 'A' || Pitch.Step > 'G')
                {
                    return 0;
                }

                return (Pitch.Octave + 1) * 12 + SemitonesFromC[Pitch.Step - 'A'] + Pitch.Alter;
            }
        }
    }
}
