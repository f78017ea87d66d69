namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// The attributes a measure declares; a value the measure leaves out stays null. With several
    /// staves only the first clef, key and time are kept.
    /// </summary>
    public class MeasureAttributes
    {
        public int? Divisions { get; set; }
        public Key Key { get; set; }
        public StaffClef Clef { get; set; }
        public Time Time { get; set; }
    }
}
