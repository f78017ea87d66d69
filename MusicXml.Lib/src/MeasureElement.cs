namespace MusicXml.Lib.Domain
{
    public enum MeasureElementType
    {
        Note,
        Harmony,
        Attributes,
    }

    /// <summary>
    /// One child of a measure in document order. Element is a Note, a MeasureAttributes, or the
    /// raw harmony XML node, as Type says.
    /// </summary>
    public class MeasureElement
    {
        public MeasureElementType Type { get; set; }
        public object Element { get; set; }
    }
}
