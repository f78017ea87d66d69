namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// A clef as written: its sign ("G", "F", "C", ...) and the staff line it sits on, counted
    /// from the bottom.
    /// </summary>
    public class StaffClef
    {
        public string Sign { get; set; }
        public int Line { get; set; }
    }
}
