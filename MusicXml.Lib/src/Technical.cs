namespace MusicXml.Lib.Domain
{
    public enum TechnicalType
    {
        UpBow,
        DownBow,
        Pluck,
        Open,
    }

    /// <summary>
    /// A technical mark (bowing, open string or finger number) with its position in tenths, each
    /// null when not given. FingerNumber is 0 for marks without a number.
    /// </summary>
    public class Technical
    {
        public TechnicalType Type { get; set; }
        public int FingerNumber { get; set; }
        public float? DefaultX { get; set; }
        public float? DefaultY { get; set; }
    }
}
