namespace MusicXml.Lib.Domain
{
    public enum StemType
    {
        Up,
        Down,
        None,
    }

    /// <summary>
    /// Stem direction and, when given, the stem end's vertical position in tenths from the top
    /// staff line.
    /// </summary>
    public class Stem
    {
        public StemType Type { get; set; }
        public float? DefaultY { get; set; }
    }
}
