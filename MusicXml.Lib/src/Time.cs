namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// Time signature. Beats is 0 when the beats text is not a plain integer (such as "3+2");
    /// Mode holds the beat-type text as written.
    /// </summary>
    public class Time
    {
        public int Beats { get; set; }
        public string Mode { get; set; }
    }
}
