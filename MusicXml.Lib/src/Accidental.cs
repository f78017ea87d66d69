namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// A displayed accidental sign.
    /// </summary>
    public enum Accidental
    {
        Sharp,
        Flat,
        Natural,
        DoubleSharp,
        DoubleFlat,
    }
}
