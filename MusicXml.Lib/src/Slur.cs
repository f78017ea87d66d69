namespace MusicXml.Lib.Domain
{
    public enum StartStopContinue
    {
        Start,
        Stop,
        Continue,
    }

    /// <summary>
    /// One end (or middle point) of a slur. Number is null when the file gives none; Placement
    /// is null when not given.
    /// </summary>
    public class Slur
    {
        public int? Number { get; set; }
        public StartStopContinue Type { get; set; }
        public Placement? Placement { get; set; }
        public Orientation Orientation { get; set; } = Orientation.Undefined;
    }
}
