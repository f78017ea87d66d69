using System.Collections.Generic;

namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// One part of the score with its measures in document order.
    /// </summary>
    public class Part
    {
        public string Id { get; set; }
        public List<Measure> Measures { get; } = new List<Measure>();
    }
}
