/*
 * Turns notation items (augmentation dots, clefs, accidentals, rest and note lengths, note heads,
 * articulations, dynamics and numbers) into characters from the Unicode Private Use Area for a
 * music font, behind the ICharMapper contract. Each method is a standalone switch over its
 * argument. None shares state with another, so they can be called in any order. Values a method
 * does not list either throw ArgumentOutOfRangeException or map to a plain space. A caller
 * therefore cannot tell an unsupported articulation or a None dynamic from a real glyph except by
 * checking for the space.
 */
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.FontMapping.Types;
using System;
using System.Linq;
using MusicXml.Lib.Domain;
using Clef = Welrito.Mobile.FontMapping.Types.Clef;

namespace Welrito.Mobile.FontMapping
{
    /// <summary>
    /// Keeps no mutable instance state, so every result depends only on the arguments passed in.
    /// </summary>
    public class BravuraCharMapper : ICharMapper
    {
        private const char EmptyChar = ' ';

        /// <summary>
        /// Accepts only one to three dots. For zero, negative or larger counts it throws
        /// IndexOutOfRangeException rather than the ArgumentOutOfRangeException the other methods
        /// use, so a caller catching only the latter will not catch this.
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
        /// Only treble and bass clefs have a glyph here; any other Clef value throws.
        /// </summary>
        public char MapClefToChar(Clef clef)
        {
            switch (clef)
            {
                case Clef.TREBLE:
                    return '\uE050';
                case Clef.BASS:
                    return '\uE062';
                default:
                    throw new ArgumentOutOfRangeException(nameof(clef), clef, null);
            }
        }

        /// <summary>
        /// Covers exactly five accidentals, from double flat to double sharp; every other
        /// Accidental value throws.
        /// </summary>
        public char MapAccidentalToChar(MusicXml.Lib.Domain.Accidental accidental)
        {
            switch (accidental)
            {
                case MusicXml.Lib.Domain.Accidental.DoubleFlat:
                    return '\uE264';

                case MusicXml.Lib.Domain.Accidental.Flat:
                    return '\uE260';

                case MusicXml.Lib.Domain.Accidental.Natural:
                    return '\uE261';

                case MusicXml.Lib.Domain.Accidental.Sharp:
                    return '\uE262';

                case MusicXml.Lib.Domain.Accidental.DoubleSharp:
                    return '\uE263';

                default:
                    throw new ArgumentOutOfRangeException(nameof(accidental), accidental, null);
            }
        }

        /// <summary>
        /// Each of the seven lengths maps to its own rest glyph. Any other value, including an
        /// integer cast to CanvasEntryLength, throws.
        /// </summary>
        public char MapRestToChar(CanvasEntryLength length)
        {
            switch (length)
            {
                case CanvasEntryLength.SIXTEENTH:
                    return '\uE4E7';
                case CanvasEntryLength.EIGHTH:
                    return '\uE4E6';
                case CanvasEntryLength.FULL:
                    return '\uE4E3';
                case CanvasEntryLength.SIXTYFOURTH:
                    return '\uE4E9';
                case CanvasEntryLength.THIRTYSECOND:
                    return '\uE4E8';
                case CanvasEntryLength.QUATER:
                    return '\uE4E5';
                case CanvasEntryLength.HALF:
                    return '\uE4E4';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <summary>
        /// The upsidedown flag picks the second of a pair of glyphs for every length except FULL.
        /// </summary>
        public char MapNoteToChar(CanvasEntryLength length, bool upsidedown)
        {
            switch (length)
            {
                // FULL ignores upsidedown and returns the same character that
                // MapNoteToNoteHeadChar returns for FULL.
                case CanvasEntryLength.FULL:
                    return '\uF468';
                case CanvasEntryLength.HALF when upsidedown:
                    return '\uE1D4';
                case CanvasEntryLength.HALF:
                    return '\uE1D3';
                case CanvasEntryLength.QUATER when upsidedown:
                    return '\uE1D6';
                case CanvasEntryLength.QUATER:
                    return '\uE1D5';
                case CanvasEntryLength.EIGHTH when upsidedown:
                    return '\uE1D8';
                case CanvasEntryLength.EIGHTH:
                    return '\uE1D7';
                case CanvasEntryLength.SIXTEENTH when upsidedown:
                    return '\uE1DA';
                case CanvasEntryLength.SIXTEENTH:
                    return '\uE1D9';
                case CanvasEntryLength.THIRTYSECOND when upsidedown:
                    return '\uE1DC';
                case CanvasEntryLength.THIRTYSECOND:
                    return '\uE1DB';
                case CanvasEntryLength.SIXTYFOURTH when upsidedown:
                    return '\uE1DE';
                case CanvasEntryLength.SIXTYFOURTH:
                    return '\uE1DD';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <summary>
        /// Yields only three distinct heads: one for FULL, one for HALF, and one shared by QUATER
        /// through SIXTYFOURTH. Flags or stems would have to come from elsewhere.
        /// </summary>
        public char MapNoteToNoteHeadChar(CanvasEntryLength length)
        {
            switch (length)
            {
                case CanvasEntryLength.FULL:
                    return '\uF468';
                case CanvasEntryLength.HALF:
                    return '\uF469';
                case CanvasEntryLength.QUATER:
                case CanvasEntryLength.EIGHTH:
                case CanvasEntryLength.SIXTEENTH:
                case CanvasEntryLength.THIRTYSECOND:
                case CanvasEntryLength.SIXTYFOURTH:
                    return '\uF46A';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <summary>
        /// Reads articulation.Type before switching, so a null articulation fails with a
        /// NullReferenceException rather than the ArgumentOutOfRangeException below.
        /// </summary>
        public char MapArticulationToChar(MusicXml.Lib.Domain.Articulation articulation)
        {
            switch (articulation.Type)
            {
                // Only these five articulation types produce a glyph.
                case ArticlulationType.Accent:
                    return '\uE4A0';
                case ArticlulationType.Staccato:
                    return '\uE4A2';
                case ArticlulationType.Tenuto:
                    return '\uE4A4';
                case ArticlulationType.OtherArticulation:
                    return '\uE4B2';
                case ArticlulationType.Scoop:
                    return '\uE4B3';
                // These twelve types, Unknown included, deliberately return a space instead of
                // throwing. Only enum values outside every listed case reach the default throw.
                case ArticlulationType.StrongAccent:
                case ArticlulationType.Staccatissimo:
                case ArticlulationType.Spiccato:
                case ArticlulationType.BreathMark:
                case ArticlulationType.DetachedLegato:
                case ArticlulationType.Caesura:
                case ArticlulationType.Stress:
                case ArticlulationType.Unstress:
                case ArticlulationType.Doit:
                case ArticlulationType.Plop:
                case ArticlulationType.Falloff:
                case ArticlulationType.Unknown:
                    return ' ';
                default:
                    throw new ArgumentOutOfRangeException(nameof(articulation), articulation, null);
            }
        }

        /// <summary>
        /// Like the articulation mapper, this dereferences dynamics.Type, so a null argument throws
        /// before any case is tested.
        /// </summary>
        public char MapDynamicsToChar(MusicXml.Lib.Domain.Dynamics dynamics)
        {
            switch (dynamics.Type)
            {
                case MusicXml.Lib.Domain.DynamicsType.p:
                    return '\uE520';
                case DynamicsType.f:
                    return '\uE522';
                case DynamicsType.ff:
                    return '\uE52F';
                case DynamicsType.fff:
                    return '\uE530';
                case DynamicsType.mf:
                    return '\uE52D';
                case DynamicsType.mp:
                    return '\uE52C';
                case DynamicsType.pp:
                    return '\uE52B';
                case DynamicsType.ppp:
                    return '\uE52A';
                // None is the only dynamics value mapped to a space; eight markings from ppp to
                // fff get glyphs.
                case DynamicsType.None:
                    return ' ';
                default:
                    throw new ArgumentOutOfRangeException(nameof(dynamics), dynamics, null);
            }
        }

        public string MapNumberToText(int number)
        {
            // Math.Abs throws OverflowException for int.MinValue, because its magnitude does not
            // fit in an int.
            return new string(Math.Abs(number).ToString().ToCharArray().Select(digit =>
            {
                switch (digit)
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
                    // Reached only if the formatted text contains something other than an ASCII
                    // digit.
                    default:
                        throw new ArgumentOutOfRangeException($"illegal digit {digit}");
                }
            }).ToArray());
        }
    }
}
