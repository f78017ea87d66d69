/*
 * Mutable record linking a note index and beam index to one beam entry, its start and end anchor
 * points, the stem, and a completion flag.
 */
using System.Collections.Generic;
using MusicXml.Lib.Domain;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Piano
{
    public class BeamInfo
    {
        public int NoteIndex { get; set; }
        public int BeamIndex { get; set; }
        public KeyValuePair<int, BeamValue> Beam { get; set; }
        public SKPoint StartAnchor { get; set; }
        public SKPoint EndAnchor { get; set; }
        public Stem Stem { get; set; }
        public bool Complete { get; set; } = false;
    }
}
