namespace MusicXml.Lib.Domain
{
    public enum ArticlulationType
    {
        Accent,
        ConstrainedAccent,
        Detached,
        DetachedLegato,
        Falloff,
        Marcato,
        MarsatoStaccato,
        Plop,
        Scoop,
        Spiccato,
        Staccatissimo,
        Staccato,
        Stress,
        StressBeneath,
        Tenuto,
        Unstress,
        UnstressBeneath,
        BreathMark,
    }

    /// <summary>
    /// An articulation mark with its placement and position in tenths, each null when not given.
    /// </summary>
    public class Articulation
    {
        public ArticlulationType Type { get; set; }
        public Placement? Placement { get; set; }
        public float? DefaultX { get; set; }
        public float? DefaultY { get; set; }
    }
}
