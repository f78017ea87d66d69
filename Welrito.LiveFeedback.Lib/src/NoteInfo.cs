/*
 * Property-only data holders for one note of a score and one part of it, with no logic of their
 * own.
 */
using MusicXml.Lib.Domain;

namespace Welrito.LiveFeedback.Lib
{
    public class NoteInfo
    {
        public int ScoreIndex { get; set; }
        public double Frequency { get; set; }
        public int MidiNumber { get; set; }
        public bool IsRest { get; set; }
        public double NoteDurationInMs { get; set; }
        public double OnsetTimestampInMs { get; set; }
        public double EvaluationTimestamp { get; set; }
        /// <summary>
        /// Nullable, so it can hold no verdict as well as true or false.
        /// </summary>
        public bool? CorrectNotePlayed { get; set; }
    }
    
    public class PartInfo
    {
        public int StartScoreIndex { get; set; }
        public int PartLength { get; set; }
        public int NoteCountWithinPart { get; set; }
        public int NotesAlreadyEvaluated { get; set; }
    }
}
