/*
 * Declares mappings from notation values (dots, clefs, accidentals, rests, notes, note heads,
 * articulations, dynamics) to single chars, and from an int to a string.
 */
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.FontMapping.Types;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.SkUtil;
using static Welrito.Mobile.CanvasComponents.Resources.SkFontType;
using Welrito.Mobile.CanvasComponents.Util;
using Accidental = MusicXml.Lib.Domain.Accidental;
using Clef = Welrito.Mobile.FontMapping.Types.Clef;

namespace Welrito.Mobile.FontMapping
{
    public interface ICharMapper
    {
        char MapDotsToChar(int numberOfDots);

        char MapClefToChar(Clef clef);

        char MapAccidentalToChar(Accidental accidental);

        char MapRestToChar(CanvasEntryLength length);

        /// <summary>
        /// The returned char may differ with upsidedown, while MapNoteToNoteHeadChar takes length
        /// alone.
        /// </summary>
        char MapNoteToChar(CanvasEntryLength length, bool upsidedown);

        char MapNoteToNoteHeadChar(CanvasEntryLength length);

        char MapArticulationToChar(Articulation articulation);

        char MapDynamicsToChar(Dynamics dynamics);

        /// <summary>
        /// Returns a string, so a number can map to several characters.
        /// </summary>
        string MapNumberToText(int number);
    }
}
