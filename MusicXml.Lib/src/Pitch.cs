namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// Written pitch: step letter, chromatic alteration in semitones and octave (4 holds middle C).
    /// </summary>
    public class Pitch
    {
        public char Step { get; set; }
        public int Alter { get; set; }
        public int Octave { get; set; }
    }
}
