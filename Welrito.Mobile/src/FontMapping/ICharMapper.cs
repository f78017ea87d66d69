/*
 * Maps notation elements (dots, clefs, accidentals, rests, notes, note heads and articulations) to
 * single font characters so they can be drawn as glyphs. Numbers map to whole text strings.
 */
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.FontMapping.Types;

namespace Welrito.Mobile.FontMapping
{
	public interface ICharMapper
	{
		char MapDotsToChar(int numberOfDots);
		char MapClefToChar(Clef clef);
		char MapAccidentalToChar(Accidental accidental);
		char MapRestToChar(CanvasEntryLength length);
		char MapNoteToChar(CanvasEntryLength length, bool upsidedown);
		char MapNoteToNoteHeadChar(CanvasEntryLength length);
		char MapArticulationToChar(Articulation articulation);
		string MapNumberToText(int number);
	}
}
