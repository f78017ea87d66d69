/*
 * Computes key-signature accidentals as pairs of an accidental and an integer staff position,
 * where a positive fifths count gives sharps and a negative one gives flats. The change method
 * builds both the old and new keys in treble. It adds naturals that cancel the old accidentals,
 * then appends the new key's entries. Only after that does it shift everything two positions down
 * for bass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static MusicXml.Lib.Domain.Accidental;
using static Welrito.Mobile.CanvasComponents.FontMapping.Types.Clef;

namespace Welrito.Mobile.CanvasComponents
{
    using KeyEntry = (MusicXml.Lib.Domain.Accidental Accidental, int Position);
    public static class KeySignatureGenerator
    {
        public static KeyEntry[] GetKeySignatureEntries(int fifths, FontMapping.Types.Clef clef)
        {
            var accidental = Natural;
            var line = 0;
            var entryLine = 0;

            var entries = new List<KeyEntry>();

            if (clef == Bass)
                line = -2;

            if (fifths == 0)
                return entries.ToArray();

            if (fifths > 0)
            {
                accidental = Sharp;
                line += 5;
                // Counts wrap modulo 8, so 9 sharps yields one entry and 8 yields none.
                fifths %= 8;
            }
            else
            {
                accidental = Flat;
                line += 1;
                fifths %= -8;
            }

            // Each step moves down three then up four (reversed for flats). In treble this gives
            // sharps at 5, 2, 6, 3, 0, 4, 1, with the fifth and seventh lowered by seven, and
            // flats at 1, 4, 0, 3, -1, 2, -2.
            for (var cycle = 0; cycle < Math.Abs(fifths); ++cycle)
            {
                entryLine = line;

                if ((cycle == 4 || cycle == 6) && fifths > 0)
                    entryLine -= 7;

                entries.Add((accidental, entryLine));

                if (cycle % 2 == 0)
                    line += -3 * Math.Sign(fifths);
                else
                    line += 4 * Math.Sign(fifths);
            }

            return entries.ToArray();
        }

        public static KeyEntry[] GetKeySignatureChangeEntries(int currentFifths, int newFifths, FontMapping.Types.Clef clef)
        {
            var entryGeneratorClef = Treble;

            var temporaryEntries = new List<KeyEntry>();
            var currentEntries = new List<KeyEntry>();
            var changeEntries = new List<KeyEntry>();

            var isSign = Math.Sign(currentFifths) == Math.Sign(newFifths);

            temporaryEntries.AddRange(GetKeySignatureEntries(currentFifths, entryGeneratorClef));
            currentEntries.AddRange(GetKeySignatureEntries(newFifths, entryGeneratorClef));

            foreach (var entry in temporaryEntries)
            {
                var (accidental, line) = entry;
                // temporaryEntries holds the old key and currentEntries the new one. For example,
                // going from three sharps to one gives naturals at 2 and 6, then a sharp at 5.
                if (currentEntries.All(x => x.Item2 != line) || isSign is false)
                {
                    changeEntries.Add((Natural, line));
                }
            }

            changeEntries.AddRange(currentEntries);

            return changeEntries.Select(e => clef == Bass 
                                     ? (e.Item1, e.Item2 - 2) 
                                     : (e.Item1, e.Item2))
                                .ToArray();
        }
    }
}
