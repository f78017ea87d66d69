namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// Start or end of a tuplet bracket; Number is 1 when the file gives none.
    /// </summary>
    public class Tuplet
    {
        public int Number { get; set; } = 1;
        public StartStop Type { get; set; }
    }
}
