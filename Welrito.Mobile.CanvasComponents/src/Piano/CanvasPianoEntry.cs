/*
 * Abstract base for drawable piano score entries (notes and rests), holding duration, dot count,
 * notations, chord-note children and a Bravura glyph mapper. Subclasses set RelativeY while
 * drawing.
 */
using System.Collections.Generic;
using Welrito.Mobile.CanvasComponents.FontMapping;
using Entry = Welrito.Mobile.CanvasComponents.Entry;
using Util = Welrito.Mobile.CanvasComponents.Util;
using MusicXml.Lib.Domain;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Piano
{
    public abstract class CanvasPianoEntry
    {
        protected const float FormsDistanceBetweenEntryAndDots = 2;
        protected const int FormsEntryFontSize = 55;

        /// <summary>
        /// Forms-unit vertical offset added to every entry's computed Y before scaling.
        /// </summary>
        protected const float FormsEntryYOffset = 39.65F;
        protected Entry.CanvasEntryLength Length { get; }
        protected int NumberOfDots { get; }
        protected Notations Notations { get; }

        /// <summary>
        /// Further entries drawn as chord notes alongside this one; the list starts empty and is
        /// filled from outside.
        /// </summary>
        public List<CanvasPianoEntry> ChordNoteEntries { get; } = new List<CanvasPianoEntry>();
        protected readonly ICharMapper CharMapper = new BravuraCharMapper();

        protected CanvasPianoEntry(Entry.CanvasEntryLength length, int numberOfDots, Notations notations)
        {
            Length = length;
            NumberOfDots = numberOfDots;
            Notations = notations;
        }

        /// <summary>
        /// Scaled vertical position, relative to the draw origin, of the entry's glyph; stays 0
        /// until a subclass Draw assigns it.
        /// </summary>
        protected float RelativeY { get; set; }
    }
}
