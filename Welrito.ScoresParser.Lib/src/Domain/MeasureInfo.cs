/*
 * Carries one measure's width, spacing flag, key, time signature, clef, notes and divisions as
 * filled by ScoreMapper, plus the two clef kinds it distinguishes.
 */
using System.Collections.Generic;
using MusicXml.Lib.Domain;

namespace Welrito.ScoresParser.Lib.Domain
{
    public class MeasureInfo
    {
        public float MusicXmlWidth { get; set; }
        public bool HasPrefixSpace { get; set; }
        public KeyInfo KeyInfo { get; set; }
        public BarInfo BarInfo { get; set; }
        public ClefInfo ClefInfo { get; set; }
        public IList<Note> Notes { get; set; }
        public int MusicXmlDivisions { get; set; }
    }

    public enum ClefInfo
    {
        Treble,
        Bass
    }
}
