namespace MusicXml.Lib.Domain
{
    public enum StartStop
    {
        Start,
        Stop,
    }

    /// <summary>
    /// A tie drawn from or to a note.
    /// </summary>
    public class Tie
    {
        public StartStop Type { get; set; }
    }
}
