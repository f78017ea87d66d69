using System.Collections.Generic;

namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// A partwise MusicXML score: its parts in document order.
    /// </summary>
    public class Score
    {
        public List<Part> Parts { get; } = new List<Part>();
    }
}
