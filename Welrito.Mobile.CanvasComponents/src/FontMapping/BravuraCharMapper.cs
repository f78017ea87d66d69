/*
 * Converts notation values from the canvas entry types and the MusicXml domain types into single
 * char codes, plus a string of digit chars for whole numbers. Each method is a stateless switch
 * from an enum value, a count or a digit to a fixed char, so there is no shared state and no
 * required call order. Values with no mapping throw, mostly ArgumentOutOfRangeException
 * (IndexOutOfRangeException for dot counts), while some articulation, technical and dynamics kinds
 * return a space instead of throwing.
 */
using System;
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;
using Welrito.Mobile.Common;
using Clef = Welrito.Mobile.CanvasComponents.FontMapping.Types.Clef;
using String = System.String;

namespace Welrito.Mobile.CanvasComponents.FontMapping
{
    /// <inheritdoc />
    public class BravuraCharMapper : ICharMapper
    {
        private const char Blank = ' ';
        #region Implementation of ICharMapper

        /// <inheritdoc cref="ICharMapper" />
        public char MapDotsToChar(int numberOfDots)
        {
            // Accepts only 1, 2 or 3; a count of 0, 4 or a negative number reaches the default and
            // throws IndexOutOfRangeException rather than the ArgumentOutOfRangeException the
            // other mappers use.
            switch (numberOfDots)
            {
                case 2:
                    return '\uE22E';
                case 3:
                    return '\uE22F';
                // The single-dot code is not next to the codes for 2 and 3, so a code cannot be
                // derived from the count by adding an offset.
                case 1:
                    return '\uE654';
                default:
                    throw new IndexOutOfRangeException($"numberOfDots has to be in [1,3], but was {numberOfDots}");
            }
        }

        /// <inheritdoc cref="ICharMapper" />
        public char MapClefToChar(Clef clef)
        {
            // Only Treble and Bass have codes; any other Clef value throws, with the clef passed
            // as the actual value of the exception.
            switch (clef)
            {
                case Clef.Treble:
                    return '\uE050';
                case Clef.Bass:
                    return '\uE062';
                default:
                    throw new ArgumentOutOfRangeException(nameof(clef), clef, null);
            }
            
        }

        /// <inheritdoc cref="ICharMapper" />
        public char MapAccidentalToChar(Accidental accidental)
        {
            // Each of the five accidentals has its own code, but the codes do not follow the case
            // order (DoubleSharp's code is below DoubleFlat's), so a new case cannot be given a
            // code by counting along this list.
            switch (accidental)
            {
                case Accidental.Flat:
                    return '\uE260';
                case Accidental.Natural:
                    return '\uE261';
                case Accidental.Sharp:
                    return '\uE262';
                case Accidental.DoubleFlat:
                    return '\uE264';
                case Accidental.DoubleSharp:
                    return '\uE263';
                default:
                    throw new ArgumentOutOfRangeException(nameof(accidental), accidental, null);
            }
            
        }

        /// <inheritdoc cref="ICharMapper" />
        public char MapRestToChar(CanvasEntryLength length)
        {
            // Rest codes rise by one for each halving of length, from E4E3 for Full to E4E9 for
            // SixtyFourth; any other length throws.
            switch (length)
            {
                case CanvasEntryLength.Full:
                    return '\uE4E3';
                case CanvasEntryLength.Half:
                    return '\uE4E4';
                case CanvasEntryLength.Quarter:
                    return '\uE4E5';
                case CanvasEntryLength.Eighth:
                    return '\uE4E6';
                case CanvasEntryLength.Sixteenth:
                    return '\uE4E7';
                case CanvasEntryLength.ThirtySecond:
                    return '\uE4E8';
                case CanvasEntryLength.SixtyFourth:
                    return '\uE4E9';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <inheritdoc cref="ICharMapper" />
        public char MapNoteToChar(CanvasEntryLength length, bool upsidedown)
        {
            // Returns one combined note char per length and stem direction; apart from Full, the
            // upsidedown code is one above the upright code, e.g. Quarter gives E1D5 upright and
            // E1D6 when upsidedown is true.
            switch (length)
            {
                // Full ignores upsidedown and returns the same code as the upright Full head in
                // MapNoteToNoteHeadChar.
                case CanvasEntryLength.Full:
                    return '\uF468';
                case CanvasEntryLength.Half:
                    if (upsidedown)
                    {
                        return '\uE1D4';
                    }
                    else
                    {
                        return '\uE1D3';
                    }
                case CanvasEntryLength.Quarter:
                    if (upsidedown)
                    {
                        return '\uE1D6';
                    }
                    else
                    {
                        return '\uE1D5';
                    }
                case CanvasEntryLength.Eighth:
                    if (upsidedown)
                    {
                        return '\uE1D8';
                    }
                    else
                    {
                        return '\uE1D7';
                    }
                case CanvasEntryLength.Sixteenth:
                    if (upsidedown)
                    {
                        return '\uE1DA';
                    }
                    else
                    {
                        return '\uE1D9';
                    }
                case CanvasEntryLength.ThirtySecond:
                    if (upsidedown)
                    {
                        return '\uE1DC';
                    }
                    else
                    {
                        return '\uE1DB';
                    }
                case CanvasEntryLength.SixtyFourth:
                    if (upsidedown)
                    {
                        return '\uE1DE';
                    }
                    else
                    {
                        return '\uE1DD';
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <inheritdoc cref="ICharMapper" />
        public char MapNoteToNoteHeadChar(CanvasEntryLength length)
        {
            var upsidedown = false;
            
            // The head depends on length only, because upsidedown is a local set to false; each
            // case therefore returns its upright code, e.g. Half gives F469.
            switch(length)
            {
                case CanvasEntryLength.Full:
                {
                    if (upsidedown)
                    {
                        return '\uF4BC';
                    }
                    else
                    {
                        return '\uF468';
                    }
                }
                case CanvasEntryLength.Half:
                {
                    if (upsidedown)
                    {
                        return '\uF4BD';
                    }
                    else
                    {
                        return '\uF469';
                    }
                }
                case CanvasEntryLength.Quarter:
                {
                    if (upsidedown)
                    {
                        return '\uF4BE';
                    }
                    else
                    {
                        return '\uF46A';
                    }
                }
                // Eighth and shorter share the Quarter head codes, since these lengths differ only
                // in their flags, which MapNoteToFlagChar maps separately.
                case CanvasEntryLength.Eighth:
                case CanvasEntryLength.Sixteenth:
                case CanvasEntryLength.ThirtySecond:
                case CanvasEntryLength.SixtyFourth:
                {
                    if (upsidedown)
                    {
                        return '\uF4BE';
                    }
                    else
                    {
                        return '\uF46A';
                    }
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <inheritdoc cref="ICharMapper" />
        public char MapNoteToFlagChar(CanvasEntryLength length, bool upsidedown)
        {
            // Only eighth and shorter values have a flag; upsidedown selects the flag of a stem
            // turned down, as in MapNoteToChar.
            switch (length)
            {
                // Each upright flag code is even and its upsidedown code is one higher, e.g.
                // Sixteenth gives E242 upright and E243 turned.
                case CanvasEntryLength.Eighth:
                    return upsidedown ? '\uE241' : '\uE240';
                case CanvasEntryLength.Sixteenth:
                    return upsidedown ? '\uE243' : '\uE242';
                case CanvasEntryLength.ThirtySecond:
                    return upsidedown ? '\uE245' : '\uE244';
                case CanvasEntryLength.SixtyFourth:
                    return upsidedown ? '\uE247' : '\uE246';
                default:
                    throw new ArgumentOutOfRangeException(nameof(length), length, null);
            }
        }

        /// <summary>
        /// Only Accent, Staccato, Tenuto, Unstress and UnstressBeneath get a symbol; every other
        /// listed type returns a space rather than throwing, and a type not listed here throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public char MapArticulationToChar(Articulation articulation) => articulation.Type switch
        {
            ArticlulationType.Accent => '\uE4A0',
            ArticlulationType.ConstrainedAccent => ' ',
            ArticlulationType.Detached => ' ',
            ArticlulationType.DetachedLegato => ' ',
            ArticlulationType.Falloff => ' ',
            ArticlulationType.Marcato => ' ',
            ArticlulationType.MarsatoStaccato => ' ',
            ArticlulationType.Plop => ' ',
            ArticlulationType.Scoop => ' ',
            ArticlulationType.Spiccato => ' ',
            ArticlulationType.Staccatissimo => ' ',
            ArticlulationType.Staccato => '\uE4A2',
            ArticlulationType.Stress => ' ',
            ArticlulationType.StressBeneath => ' ',
            ArticlulationType.Tenuto => '\uE4A4',
            ArticlulationType.Unstress => '\uE4B2',
            ArticlulationType.UnstressBeneath => '\uE4B3',
            _ => throw new ArgumentOutOfRangeException(nameof(articulation), articulation, null)
        };

        /// <summary>
        /// The arms are tried in order: UpBow and DownBow ignore FingerNumber, Pluck needs a
        /// FingerNumber from 0 to 4 (e.g. Pluck with 3 gives ED13), and Open returns a space. Pluck
        /// with 5, or any other type, reaches the discard arm and throws.
        /// </summary>
        public char MapTechnicalToChar(Technical technical) => (technical.Type, technical.FingerNumber) switch
        {
            (TechnicalType.UpBow, _) => '\ue612',
            (TechnicalType.DownBow, _) => '\ue610',
            (TechnicalType.Pluck, 0) => '\ued10',
            (TechnicalType.Pluck, 1) => '\ued11',
            (TechnicalType.Pluck, 2) => '\ued12',
            (TechnicalType.Pluck, 3) => '\ued13',
            (TechnicalType.Pluck, 4) => '\ued14',
            (TechnicalType.Open, _) => ' ',
            _ => throw new ArgumentOutOfRangeException(nameof(technical), technical, null)
        };

        /// <summary>
        /// Pppp is the only listed type that returns a space; every type not listed throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public char MapDynamicsToChar(Dynamics dynamics) => dynamics.Type switch
        {
            DynamicsType.P => '\uE520',
            DynamicsType.Pp => '\uE52B',
            DynamicsType.Ppp => '\uE52A',
            DynamicsType.Pppp => ' ',
            DynamicsType.Mp => '\uE52C',
            DynamicsType.Mf => '\uE52D',
            DynamicsType.Pf => '\uE52E',
            DynamicsType.F => '\uE522',
            DynamicsType.Ff => '\uE52F',
            DynamicsType.Fff => '\uE530',
            DynamicsType.Ffff => '\uE531',
            _ => throw new ArgumentOutOfRangeException(nameof(dynamics), dynamics, null)
        };

        /// <summary>
        /// One time signature digit glyph; numbers outside 0 to 9 throw.
        /// </summary>
        public char MapTimeSignatureNumberToChar(int number) => number is >= 0 and <= 9
            ? (char)('\uE080' + number)
            : throw new ArgumentOutOfRangeException(nameof(number), number, null);

        /// <summary>
        /// Drops the sign through MathF.Abs, turns the resulting float into text, maps each char of
        /// that text through MapDigitToChar and joins the results. For -42: Abs gives 42, ToString
        /// gives "42", and the result is E884 followed by E882.
        /// </summary>
        public string MapNumberToText(int number) => String.Concat(MathF.Abs(number).ToString().ToCharArray().Select(c => MapDigitToChar(c)));

        /// <summary>
        /// Digit codes are E880 plus the digit's value, a separate range from the E080 range used
        /// for time signature digits; any char that is not 0 to 9 reaches the default and throws.
        /// </summary>
        private static char MapDigitToChar(char digit)
        {
            switch (digit)
            {
                case '0': return '\uE880';
                case '1': return '\uE881';
                case '2': return '\uE882';
                case '3': return '\uE883';
                case '4': return '\uE884';
                case '5': return '\uE885';
                case '6': return '\uE886';
                case '7': return '\uE887';
                case '8': return '\uE888';
                case '9': return '\uE889';
                default: throw new ArgumentOutOfRangeException($"illegal digit {digit}");
            }
        }
        #endregion
    }
}
