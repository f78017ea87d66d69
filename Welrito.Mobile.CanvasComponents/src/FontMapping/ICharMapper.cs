/*
 * Maps music notation values (dots, clefs, accidentals, rests, notes, articulations, technicals,
 * dynamics, time signature numbers) to font characters, so drawing code can render notation as
 * text glyphs.
 */
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;

namespace Welrito.Mobile.CanvasComponents.FontMapping {
    public interface ICharMapper {
        char MapDotsToChar(int numberOfDots);
        char MapClefToChar(Clef clef);
        char MapAccidentalToChar(Accidental accidental);
        char MapRestToChar(CanvasEntryLength length);
        char MapNoteToChar(CanvasEntryLength length, bool upsidedown);
        /// <summary>
        /// Note heads and flags have their own mappings, apart from the single character
        /// MapNoteToChar returns.
        /// </summary>
        char MapNoteToNoteHeadChar(CanvasEntryLength length);
        char MapNoteToFlagChar(CanvasEntryLength length, bool upsidedown);
        char MapArticulationToChar(Articulation articulation);
        char MapTechnicalToChar(Technical technical);

        char MapDynamicsToChar(Dynamics dynamics);

        /// <summary>
        /// Unlike the other members, this returns a string, so one number can map to several
        /// characters.
        /// </summary>
        string MapNumberToText(int number);

        char MapTimeSignatureNumberToChar(int number);
    }
}
