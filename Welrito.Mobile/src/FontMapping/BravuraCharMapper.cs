/*
 * Maps score elements (dot counts, clefs, accidentals, rest and note lengths, note heads,
 * articulations and numbers) to chars from fixed switch tables. No method keeps state, so calls
 * can come in any order. A value with no entry throws an out-of-range exception instead of falling
 * back to a default char.
 */
using System;
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Entry;

namespace Welrito.Mobile.FontMapping
{
    public class BravuraCharMapper : ICharMapper
    {
        /// <summary>
        /// A public constant string for callers to read; no method in this class uses it.
        /// </summary>
        public static readonly string FONT_NAME = "Bravura";

        /// <summary>
        /// Accepts only 1, 2 or 3 dots; 0, negatives or 4 throw IndexOutOfRangeException, not the
        /// ArgumentOutOfRangeException the other methods throw.
        /// </summary>
        public char MapDotsToChar(int numberOfDots)
        {
            switch (numberOfDots)
            {
                case 1:
                    return '\uE654';
                case 2:
                    return '\uE22E';
                case 3:
                    return '\uE22F';
                default:
                    throw new IndexOutOfRangeException($"numberOfDots has to be in [1,3], but was {numberOfDots}");
            }
        }

        /// <summary>
        /// Only TREBLE and BASS have entries; any other clef value throws.
        /// </summary>
        public char MapClefToChar(Types.Clef clef)
        {
            switch (clef)
            {
                case Types.Clef.TREBLE:
                    return '\uE050';
                case Types.Clef.BASS:
                    return '\uE062';
                default:
                    throw new ArgumentOutOfRangeException(nameof(clef), clef, null);
            }
        }
        
        /// <summary>
        /// Covers five accidentals; any other enum value, including one cast from an out-of-range
        /// int, reaches the default case and throws.
        /// </summary>
        public char MapAccidentalToChar(Types.Accidental accidental)
        {
            switch (accidental)
            {
                case Types.Accidental.FLAT:
                    return '\uE260';
                case Types.Accidental.NEUTRAL:
                    return '\uE261';
                case Types.Accidental.SHARP:
                    return '\uE262';
                case Types.Accidental.DOUBLE_SHARP:
                    return '\uE263';
                case Types.Accidental.DOUBLE_FLAT:
                    return '\uE264';
                default:
                    throw new ArgumentOutOfRangeException(nameof(accidental), accidental, null);
            }
        }

        /// <summary>
        /// Returns one rest char per length, from FULL down to SIXTYFOURTH.
        /// </summary>
        public char MapRestToChar(CanvasEntryLength length)
        {
            switch (length)
            {
                case CanvasEntryLength.FULL:
                    return '\uE4E3';
                case CanvasEntryLength.HALF:
                    return '\uE4E4';
                case CanvasEntryLength.QUATER:
                    return '\uE4E5';
                case CanvasEntryLength.EIGHTH:
                    return '\uE4E6';
                case CanvasEntryLength.SIXTEENTH:
                    return '\uE4E7';
                case CanvasEntryLength.THIRTYSECOND:
                    return '\uE4E8';
                case CanvasEntryLength.SIXTYFOURTH:
                    return '\uE4E9';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        public char MapNoteToChar(CanvasEntryLength length, bool upsidedown)
        {
            switch (length)
            {
                case CanvasEntryLength.FULL:
                    return '\uF468';
                case CanvasEntryLength.HALF:
                    return upsidedown ? '\uE1D4' : '\uE1D3';
                case CanvasEntryLength.QUATER:
                    return upsidedown ? '\uE1D6' : '\uE1D5';
                case CanvasEntryLength.EIGHTH:
                    return upsidedown ? '\uE1D8' : '\uE1D7';
                case CanvasEntryLength.SIXTEENTH:
                    return upsidedown ? '\uE1DA' : '\uE1D9';
                case CanvasEntryLength.THIRTYSECOND:
                    return upsidedown ? '\uE1DC' : '\uE1DB';
                case CanvasEntryLength.SIXTYFOURTH:
                    return upsidedown ? '\uE1DE' : '\uE1DD';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <summary>
        /// Returns a note head only, so QUATER through SIXTYFOURTH share one char and only FULL and
        /// HALF get their own.
        /// </summary>
        public char MapNoteToNoteHeadChar(CanvasEntryLength length)
        {
            // Because this constant is false, every ternary below takes its second branch, so FULL
            // returns the same char that MapNoteToChar returns for FULL.
            const bool useSizeChangeGlyph = false;
            switch (length)
            {
                case CanvasEntryLength.FULL:
                    return useSizeChangeGlyph ? '\uF4BC' : '\uF468';
                case CanvasEntryLength.HALF:
                    return useSizeChangeGlyph ? '\uF4BD' : '\uF469';
                case CanvasEntryLength.QUATER:
                case CanvasEntryLength.EIGHTH:
                case CanvasEntryLength.SIXTEENTH:
                case CanvasEntryLength.THIRTYSECOND:
                case CanvasEntryLength.SIXTYFOURTH:
                    return useSizeChangeGlyph ? '\uF4BE' : '\uF46A';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <summary>
        /// Switches on articulation.Type; a type without a case throws and reports the whole
        /// articulation object as the bad value.
        /// </summary>
        public char MapArticulationToChar(Articulation articulation)
        {
            switch (articulation.Type)
            {
                case ArticlulationType.STACCATO:
                    return '\uE4A2';
                case ArticlulationType.STACCATISSIMO:
                    return 'N';
                case ArticlulationType.ACCENT:
                    return '\uE4A0';
                case ArticlulationType.TENUTO:
                    return '\uE4A4';
                case ArticlulationType.INVERTED_TURN_STRAIGHT:
                    return '\uE4B2';
                case ArticlulationType.INVERTED_TURN_OBLIQUE:
                    return '\uE4B3';
                // From here down, each listed type returns the plain letter 'N', the same char
                // STACCATISSIMO returns.
                case ArticlulationType.EINS:
                    return 'N';
                case ArticlulationType.ZWEI:
                    return 'N';
                case ArticlulationType.DREI:
                    return 'N';
                case ArticlulationType.VIER:
                    return 'N';
                case ArticlulationType.MIT:
                    return 'N';
                case ArticlulationType.OHNE:
                    return 'N';
                case ArticlulationType.UP_BOW:
                    return 'N';
                case ArticlulationType.DOWN_BOW:
                    return 'N';
                case ArticlulationType.HARMONIC:
                    return 'N';
                case ArticlulationType.POINTED_HARMONIC:
                    return 'N';
                case ArticlulationType.ARPEGGIATED_CHORD:
                    return 'N';
                case ArticlulationType.FERMATA:
                    return 'N';
                default:
                    throw new ArgumentOutOfRangeException(nameof(articulation), articulation, null);
            }
        }

        /// <summary>
        /// Drops the sign with Math.Abs, then maps each decimal digit to its own char in the same
        /// order, e.g. -12 becomes "12" and then a two-char string of the '1' and '2' entries.
        /// Math.Abs throws OverflowException for int.MinValue.
        /// </summary>
        public string MapNumberToText(int number)
        {
            return new string(Math.Abs(number).ToString().ToCharArray().Select(c =>
            {
                switch (c)
                {
                    case '0':
                        return '\uE880';
                    case '1':
                        return '\uE881';
                    case '2':
                        return '\uE882';
                    case '3':
                        return '\uE883';
                    case '4':
                        return '\uE884';
                    case '5':
                        return '\uE885';
                    case '6':
                        return '\uE886';
                    case '7':
                        return '\uE887';
                    case '8':
                        return '\uE888';
                    case '9':
                        return '\uE889';
                }
                // Reached only for a char outside '0' to '9'.
                throw new ArgumentOutOfRangeException($"illegal digit {c}");
            }).ToArray());
        }
    }
}
