/*
 * Flattens a parsed MusicXML score into one MeasureInfo per measure, walking every part's measures
 * in order. Divisions, key, clef and time are changed only by measures that carry them and are
 * otherwise carried forward from earlier measures. Because this state is declared outside both
 * loops, it also carries across part boundaries. Each measure gets its own note list.
 */
using MusicXml.Lib.Domain;
using Welrito.ScoresParser.Lib.Domain;
using ClefInfo = Welrito.ScoresParser.Lib.Domain.ClefInfo;
using KeyInfo = Welrito.ScoresParser.Lib.Domain.KeyInfo;
using MusicXmlKeyInfo = MusicXml.Lib.Domain.Key;

namespace Welrito.ScoresParser.Lib.Processing
{
    public static class ScoreMapper
    {
        public static System.Collections.Generic.IList<MeasureInfo> FromMusicXmlModel(this MusicXml.Lib.Domain.Score musicXmlScore)
        {
            var measureInfos = new System.Collections.Generic.List<MeasureInfo>();

            // Carried state stays null or 0 until some measure sets it, and later measures reuse
            // the last seen values.
            MusicXmlKeyInfo keyInfo = null;
            bool? trebleClef = null;
            var numerator = 0;
            var denominator = 0;
            int? divisions = null;

            foreach (var part in musicXmlScore.Parts)
            {
                foreach (var measure in part.Measures)
                {
                    var measureAttributes = measure.Attributes;

                    if (measureAttributes?.Divisions.HasValue == true)
                    {
                        divisions = measureAttributes.Divisions;
                    }

                    if (measureAttributes?.Key is { } ki)
                    {
                        keyInfo = ki;
                    }

                    if (measureAttributes?.Clef is { } clef)
                    {
                        trebleClef = clef.Line == 2 && clef.Sign.ToUpper().Equals("G");
                    }

                    // Time is taken only when Beats is positive and Mode is not blank; Mode is
                    // parsed as the integer denominator, so "4" gives 4 and a non-numeric value
                    // throws.
                    if (measureAttributes?.Time is { Beats: > 0 } time
                        && !string.IsNullOrWhiteSpace(time.Mode))
                    {
                        numerator = time.Beats;
                        if (!int.TryParse(time.Mode, out var tmpdenominator))
                        {
                            throw new System.Exception($"Failed to parse bartime mode \"{time.Mode}\"");
                        }
                        denominator = tmpdenominator;
                    }
                    var notes = new System.Collections.Generic.List<Note>();
                    foreach (var measureElement in measure.MeasureElements)
                    {
                        // Only notes are kept; harmony and attributes elements are skipped, and
                        // any other element type throws.
                        switch (measureElement.Type)
                        {
                            case MeasureElementType.Note:
                                var note = (Note) measureElement.Element;
                                notes.Add(note);
                                break;
                            case MeasureElementType.Harmony:
                                break;
                            case MeasureElementType.Attributes:
                                break;
                            default:
                                throw new System.ArgumentOutOfRangeException();
                        }
                    }

                    // HasPrefixSpace is set on a new page or system, or when attributes exist
                    // without both key and divisions. Before any key is seen, KeyInfo is 0 fifths,
                    // major; before any time, the bar is 0/0; before any clef, ClefInfo is Treble.
                    // A measure reached before any divisions value throws.
                    measureInfos.Add(new MeasureInfo
                    {
                        HasPrefixSpace = (measure.IsNewPage || measure.IsNewSystem) || (measureAttributes is { Key: null, Divisions: null }),
                        MusicXmlWidth = measure.Width,
                        KeyInfo = new KeyInfo(keyInfo?.Fifths ?? 0, GetKeyType(keyInfo?.Mode)),
                        BarInfo = new BarInfo(numerator, denominator),
                        ClefInfo = GetClefInfo(trebleClef) ?? default,
                        Notes = notes,
                        MusicXmlDivisions = divisions ?? throw new System.NullReferenceException("no divisions value found")
                    });
                }
            }

            return measureInfos;
        }

        /// <summary>
        /// Returns null when no clef has been seen, which lets the caller choose the default.
        /// </summary>
        private static ClefInfo? GetClefInfo(bool? trebleClef)
        {
            if (!trebleClef.HasValue)
            {
                return null;
            }

            return trebleClef.Value ? ClefInfo.Treble : ClefInfo.Bass;
        }

        /// <summary>
        /// Compares case-insensitively; only "minor" gives Minor, while null, "major" and any other
        /// mode give Major.
        /// </summary>
        private static KeyType GetKeyType(string mode)
        {
            var modeLower = mode?.ToLower();
            if ("major".Equals(modeLower))
            {
                return KeyType.Major;
            }
            if ("minor".Equals(modeLower))
            {
                return KeyType.Minor;
            }

            return KeyType.Major;
        }

    }
}
