namespace MusicXml.Lib.Domain
{
    public enum DynamicsType
    {
        None,
        Unknown,
        Pppp,
        Ppp,
        Pp,
        P,
        Mp,
        Mf,
        F,
        Ff,
        Fff,
        Ffff,
        Pf,
    }

    /// <summary>
    /// A dynamics marking at a note.
    /// </summary>
    public class Dynamics
    {
        public DynamicsType Type { get; set; }
    }
}
