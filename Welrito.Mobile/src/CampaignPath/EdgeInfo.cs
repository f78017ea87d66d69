/*
 * Immutable value holding an edge's end point, label text and fill colour.
 */
using SkiaSharp;

namespace Welrito.Mobile.CampaignPath
{
    public readonly struct EdgeInfo
    {
        public SKPoint End { get; }
        public string Label { get; }
        public SKColor FillColor { get; }

        public EdgeInfo(SKPoint end, string label, SKColor fillColor)
        {
            End = end;
            Label = label;
            FillColor = fillColor;
        }
    }
}
