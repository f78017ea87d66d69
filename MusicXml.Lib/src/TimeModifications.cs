namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// Tuplet ratio of a note: ActualNotes played in the time of NormalNotes.
    /// </summary>
    public class TimeModifications
    {
        public int? ActualNotes { get; set; }
        public int? NormalNotes { get; set; }
    }
}
