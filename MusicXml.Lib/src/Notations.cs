using System.Collections.Generic;

namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// The notation marks of a note; each list is empty when the note has none.
    /// </summary>
    public class Notations
    {
        public List<Slur> Slurs { get; } = new List<Slur>();
        public List<Tie> Ties { get; } = new List<Tie>();
        public List<Tuplet> Tuplets { get; } = new List<Tuplet>();
        public List<Articulation> Articulations { get; } = new List<Articulation>();
        public List<Technical> Technicals { get; } = new List<Technical>();
    }
}
