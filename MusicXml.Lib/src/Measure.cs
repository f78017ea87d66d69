using System.Collections.Generic;

namespace MusicXml.Lib.Domain
{
    /// <summary>
    /// One measure of a part. Attributes is null when the measure declares none; Width is 0 when
    /// the file gives no width.
    /// </summary>
    public class Measure
    {
        public float Width { get; set; }
        public bool IsNewPage { get; set; }
        public bool IsNewSystem { get; set; }
        public MeasureAttributes Attributes { get; set; }
        public List<MeasureElement> MeasureElements { get; } = new List<MeasureElement>();
    }
}
