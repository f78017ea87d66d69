namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// Key signature: fifths (negative for flats) and the mode text, null when not given.
    /// </summary>
    public class Key
    {
        public int Fifths { get; set; }
        public string Mode { get; set; }
    }
}
