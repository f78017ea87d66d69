/*
 * Turns a score-partwise XmlDocument into Score, Part, Measure and Note objects.
 * GetScoreFromXmlDocument checks the root and gives each part to ParsePart. ParsePart walks
 * measure children in document order, carries the divisions value and a pending dynamics mark
 * forward, and calls ParseAttributes, ParseNote and the notation helpers. The static tables turn
 * MusicXML text into enum values, and text they lack is dropped silently. Children, Child, Text,
 * ParseInt and ParseFloat look only at direct children and yield null for missing or unparseable
 * values, so absent data falls back to defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using MusicXml.Lib.Domain;

namespace MusicXml.Lib
{
    /// <summary>
    /// Reads a partwise MusicXML document into the domain model. Only the elements the model
    /// holds are read; everything else is skipped.
    /// </summary>
    public static class MusicXmlParser
    {
        /// <summary>
        /// Note length in 64th notes; each entry doubles the one before, so a quarter is 16 and a
        /// whole is 64.
        /// </summary>
        private static readonly Dictionary<string, int> TypeLengthsIn64th = new Dictionary<string, int>
        {
            { "64th", 1 }, { "32nd", 2 }, { "16th", 4 }, { "eighth", 8 }, { "quarter", 16 },
            { "half", 32 }, { "whole", 64 }, { "breve", 128 }, { "long", 256 }, { "maxima", 512 },
        };

        private static readonly Dictionary<string, DynamicsType> DynamicsTypes = new Dictionary<string, DynamicsType>
        {
            { "pppp", DynamicsType.Pppp }, { "ppp", DynamicsType.Ppp }, { "pp", DynamicsType.Pp },
            { "p", DynamicsType.P }, { "mp", DynamicsType.Mp }, { "mf", DynamicsType.Mf },
            { "f", DynamicsType.F }, { "ff", DynamicsType.Ff }, { "fff", DynamicsType.Fff },
            { "ffff", DynamicsType.Ffff }, { "pf", DynamicsType.Pf },
        };

        /// <summary>
        /// strong-accent is stored as Marcato; Stress and Unstress may later become their Beneath
        /// forms in ParseArticulations.
        /// </summary>
        private static readonly Dictionary<string, ArticlulationType> ArticulationTypes = new Dictionary<string, ArticlulationType>
        {
            { "accent", ArticlulationType.Accent }, { "strong-accent", ArticlulationType.Marcato },
            { "staccato", ArticlulationType.Staccato }, { "tenuto", ArticlulationType.Tenuto },
            { "detached-legato", ArticlulationType.DetachedLegato },
            { "staccatissimo", ArticlulationType.Staccatissimo }, { "spiccato", ArticlulationType.Spiccato },
            { "scoop", ArticlulationType.Scoop }, { "plop", ArticlulationType.Plop },
            { "falloff", ArticlulationType.Falloff }, { "breath-mark", ArticlulationType.BreathMark },
            { "stress", ArticlulationType.Stress }, { "unstress", ArticlulationType.Unstress },
        };

        /// <summary>
        /// Both double-sharp and sharp-sharp give DoubleSharp; any other accidental text is not in
        /// the table and leaves the note's default.
        /// </summary>
        private static readonly Dictionary<string, Accidental> Accidentals = new Dictionary<string, Accidental>
        {
            { "sharp", Accidental.Sharp }, { "flat", Accidental.Flat }, { "natural", Accidental.Natural },
            { "double-sharp", Accidental.DoubleSharp }, { "sharp-sharp", Accidental.DoubleSharp },
            { "flat-flat", Accidental.DoubleFlat },
        };

        /// <summary>
        /// Keys contain a space, as in MusicXML beam text; BeginContinue and ContinueEnd have no
        /// key, so this parser never produces them.
        /// </summary>
        private static readonly Dictionary<string, BeamValue> BeamValues = new Dictionary<string, BeamValue>
        {
            { "begin", BeamValue.Begin }, { "continue", BeamValue.Continue }, { "end", BeamValue.End },
            { "forward hook", BeamValue.ForwardHook }, { "backward hook", BeamValue.BackwardHook },
        };

        /// <summary>
        /// Throws FormatException for a missing root or any other root, e.g. score-timewise; the
        /// message shows the root name, empty when there is no root.
        /// </summary>
        public static Score GetScoreFromXmlDocument(XmlDocument document)
        {
            var root = document.DocumentElement;
            if (root == null || root.Name != "score-partwise")
            {
                throw new FormatException($"Not a partwise MusicXML score: <{root?.Name}>");
            }

            var score = new Score();
            // Parts are taken in document order from direct part children only.
            foreach (var partElement in Children(root, "part"))
            {
                score.Parts.Add(ParsePart(partElement));
            }

            return score;
        }

        private static Part ParsePart(XmlElement partElement)
        {
            // GetAttribute yields an empty string, not null, when the part has no id.
            var part = new Part { Id = partElement.GetAttribute("id") };
            // Divisions and a dynamics mark from a direction carry on to later measures.
            var divisions = 1;
            Dynamics pendingDynamics = null;

            foreach (var measureElement in Children(partElement, "measure"))
            {
                // A missing or unparseable width gives 0.
                var measure = new Measure { Width = ParseFloat(measureElement.GetAttribute("width")) ?? 0f };
                // Reset for each measure, so a chord-marked note that opens a measure has no note
                // to join and is kept as an ordinary note.
                Note lastNote = null;

                foreach (XmlNode child in measureElement.ChildNodes)
                {
                    // Skips text, whitespace and comment nodes between elements.
                    if (child is not XmlElement element)
                    {
                        continue;
                    }

                    switch (element.Name)
                    {
                        case "print":
                            // With |=, several print elements in one measure set the flag if any
                            // of them says yes.
                            measure.IsNewPage |= element.GetAttribute("new-page") == "yes";
                            measure.IsNewSystem |= element.GetAttribute("new-system") == "yes";
                            break;
                        case "attributes":
                            var attributes = ParseAttributes(element);
                            // An attributes element without divisions keeps the earlier value.
                            divisions = attributes.Divisions ?? divisions;
                            // The merged copy on the measure keeps first values, while the full
                            // element is also kept in order among the measure elements.
                            MergeAttributes(measure, attributes);
                            measure.MeasureElements.Add(new MeasureElement { Type = MeasureElementType.Attributes, Element = attributes });
                            break;
                        case "harmony":
                            measure.MeasureElements.Add(new MeasureElement { Type = MeasureElementType.Harmony, Element = element });
                            break;
                        case "direction":
                            // GetElementsByTagName searches every descendant, not just direct
                            // children; each later known marking replaces the earlier one, and an
                            // unknown one keeps it.
                            foreach (var dynamicsElement in element.GetElementsByTagName("dynamics"))
                            {
                                pendingDynamics = ParseDynamics((XmlElement) dynamicsElement) ?? pendingDynamics;
                            }
                            break;
                        case "note":
                            // Grace and cue notes take no time of their own and are not played,
                            // so they are left out.
                            if (Child(element, "grace") != null || Child(element, "cue") != null)
                            {
                                break;
                            }

                            var note = ParseNote(element, divisions);
                            // A chord tone is attached to the note before it instead of the
                            // measure, and it takes no pending dynamics.
                            if (Child(element, "chord") != null && lastNote != null)
                            {
                                note.IsChordTone = true;
                                lastNote.ChordNotes.Add(note);
                                break;
                            }

                            // Rests pass the pending mark on, so it waits for the next sounded
                            // note, possibly in a later measure; ??= keeps a marking read from the
                            // note's own notations, yet the pending one is still cleared.
                            if (!note.IsRest && pendingDynamics != null)
                            {
                                note.Dynamics ??= pendingDynamics;
                                pendingDynamics = null;
                            }

                            // Only non-chord notes become lastNote, so every tone of a chord joins
                            // its first note.
                            lastNote = note;
                            measure.MeasureElements.Add(new MeasureElement { Type = MeasureElementType.Note, Element = note });
                            break;
                    }
                }

                part.Measures.Add(measure);
            }

            return part;
        }

        /// <summary>
        /// A measure with several attributes elements keeps the first value given for each field.
        /// </summary>
        private static void MergeAttributes(Measure measure, MeasureAttributes attributes)
        {
            // Created on the first attributes element of the measure, so Attributes stays null in
            // measures that have none.
            if (measure.Attributes == null)
            {
                measure.Attributes = new MeasureAttributes();
            }

            var target = measure.Attributes;
            // ??= keeps the first value; a later attributes element in the same measure only fills
            // fields still null.
            target.Divisions ??= attributes.Divisions;
            target.Key ??= attributes.Key;
            target.Clef ??= attributes.Clef;
            target.Time ??= attributes.Time;
        }

        private static MeasureAttributes ParseAttributes(XmlElement element)
        {
            var attributes = new MeasureAttributes { Divisions = ParseInt(Text(element, "divisions")) };

            // A key is kept only when fifths parses; the mode text may be null.
            if (Child(element, "key") is { } key && ParseInt(Text(key, "fifths")) is { } fifths)
            {
                attributes.Key = new Key { Fifths = fifths, Mode = Text(key, "mode") };
            }

            if (Child(element, "clef") is { } clef)
            {
                var sign = Text(clef, "sign");
                // Without a line the clef sits on its sign's usual line.
                var line = ParseInt(Text(clef, "line")) ?? sign switch { "G" => 2, "F" => 4, "C" => 3, _ => 0 };
                attributes.Clef = new StaffClef { Sign = sign, Line = line };
            }

            if (Child(element, "time") is { } time)
            {
                // Beats that do not parse as one integer, such as "3+2", become 0; the beat-type
                // text is stored in Mode as it stands.
                attributes.Time = new Time
                {
                    Beats = ParseInt(Text(time, "beats")) ?? 0,
                    Mode = Text(time, "beat-type"),
                };
            }

            return attributes;
        }

        private static Note ParseNote(XmlElement element, int divisions)
        {
            // HasAttribute lets Id be null when absent rather than an empty string; duration
            // defaults to 0, voice to 1.
            var note = new Note
            {
                Id = element.HasAttribute("id") ? element.GetAttribute("id") : null,
                DefaultX = ParseFloat(element.GetAttribute("default-x")) ?? 0f,
                Type = Text(element, "type"),
                Duration = ParseInt(Text(element, "duration")) ?? 0,
                Voice = ParseInt(Text(element, "voice")) ?? 1,
            };

            if (Child(element, "rest") is { } rest)
            {
                note.IsRest = true;
                note.IsMeasureRest = rest.GetAttribute("measure") == "yes";
            }

            if (Child(element, "pitch") is { } pitch)
            {
                note.Pitch = new Pitch
                {
                    Step = char.ToUpperInvariant((Text(pitch, "step") ?? "?")[0]),
                    Alter = (int) Math.Round(ParseFloat(Text(pitch, "alter")) ?? 0f),
                    Octave = ParseInt(Text(pitch, "octave")) ?? 0,
                };
            }

            // Counts every direct dot child.
            foreach (var child in Children(element, "dot"))
            {
                note.NumberOfDots++;
            }

            // Each dot adds half the previous addition with integer halving, e.g. a quarter with
            // two dots gives 16 + 8 + 4 = 28, while a dotted 64th gives 1 + 0 = 1.
            if (TypeLengthsIn64th.TryGetValue(note.Type ?? string.Empty, out var length))
            {
                var addition = length;
                note.DurationIn64th = length;
                for (var i = 0; i < note.NumberOfDots; i++)
                {
                    addition /= 2;
                    note.DurationIn64th += addition;
                }
            }
            else
            {
                // Without a known type, duration is counted in divisions per quarter, and a
                // quarter is 16 64ths; e.g. divisions 2 and duration 3 give 3 * 16 / 2 = 24, with
                // integer division truncating.
                note.DurationIn64th = note.Duration * 16 / divisions;
            }

            if (Accidentals.TryGetValue(Text(element, "accidental") ?? string.Empty, out var accidental))
            {
                note.Accidental = accidental;
            }

            if (Child(element, "time-modification") is { } timeModification)
            {
                // Either count stays null when its element is missing or not a number.
                note.TimeModifications = new TimeModifications
                {
                    ActualNotes = ParseInt(Text(timeModification, "actual-notes")),
                    NormalNotes = ParseInt(Text(timeModification, "normal-notes")),
                };
            }

            if (Child(element, "stem") is { } stem)
            {
                note.Stem = new Stem
                {
                    Type = stem.InnerText.Trim() switch { "up" => StemType.Up, "down" => StemType.Down, _ => StemType.None },
                    DefaultY = ParseFloat(stem.GetAttribute("default-y")),
                };
            }

            foreach (var beam in Children(element, "beam"))
            {
                if (BeamValues.TryGetValue(beam.InnerText.Trim(), out var beamValue))
                {
                    // Stored under the beam's number attribute, 1 when missing; beam text not in
                    // BeamValues is skipped.
                    note.Beams[ParseInt(beam.GetAttribute("number")) ?? 1] = beamValue;
                }
            }

            // Every notations element adds to the same note.
            foreach (var notations in Children(element, "notations"))
            {
                ParseNotations(notations, note);
            }

            return note;
        }

        private static void ParseNotations(XmlElement element, Note note)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is not XmlElement child)
                {
                    continue;
                }

                switch (child.Name)
                {
                    // Only start and stop ties are kept; any other type matches neither this case
                    // nor another, so it is skipped.
                    case "tied" when ParseStartStop(child.GetAttribute("type")) is { } tieType:
                        note.Notations.Ties.Add(new Tie { Type = tieType });
                        break;
                    case "slur":
                        // Unlike ties and tuplets, slurs also take continue; any other value drops
                        // the slur.
                        var slurType = child.GetAttribute("type") switch
                        {
                            "start" => StartStopContinue.Start,
                            "stop" => StartStopContinue.Stop,
                            "continue" => StartStopContinue.Continue,
                            _ => (StartStopContinue?) null,
                        };
                        if (slurType.HasValue)
                        {
                            note.Notations.Slurs.Add(new Slur
                            {
                                Number = ParseInt(child.GetAttribute("number")),
                                Type = slurType.Value,
                                Placement = ParsePlacement(child),
                                Orientation = child.GetAttribute("orientation") switch
                                {
                                    "over" => Orientation.Over,
                                    "under" => Orientation.Under,
                                    _ => Orientation.Undefined,
                                },
                            });
                        }
                        break;
                    // A tuplet without a number gets 1.
                    case "tuplet" when ParseStartStop(child.GetAttribute("type")) is { } tupletType:
                        note.Notations.Tuplets.Add(new Tuplet { Number = ParseInt(child.GetAttribute("number")) ?? 1, Type = tupletType });
                        break;
                    case "articulations":
                        ParseArticulations(child, note);
                        break;
                    case "technical":
                        ParseTechnicals(child, note);
                        break;
                    case "dynamics":
                        // Runs inside ParseNote before ParsePart checks the pending mark, so ??=
                        // there leaves this marking in place.
                        note.Dynamics = ParseDynamics(child) ?? note.Dynamics;
                        break;
                }
            }
        }

        private static void ParseArticulations(XmlElement element, Note note)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                // Unknown articulation elements are skipped.
                if (node is not XmlElement child || !ArticulationTypes.TryGetValue(child.Name, out var type))
                {
                    continue;
                }

                var placement = ParsePlacement(child);
                // Only Stress and Unstress change when placed below; other types keep their value.
                if (placement == Placement.Below)
                {
                    // Stress marks have their own glyph below the note.
                    type = type switch
                    {
                        ArticlulationType.Stress => ArticlulationType.StressBeneath,
                        ArticlulationType.Unstress => ArticlulationType.UnstressBeneath,
                        _ => type,
                    };
                }

                note.Notations.Articulations.Add(new Articulation
                {
                    Type = type,
                    Placement = placement,
                    DefaultX = ParseFloat(child.GetAttribute("default-x")),
                    DefaultY = ParseFloat(child.GetAttribute("default-y")),
                });
            }
        }

        /// <summary>
        /// Finger numbers (fingering, or pluck given as a number) become Pluck marks; bowings and
        /// open strings keep their own types.
        /// </summary>
        private static void ParseTechnicals(XmlElement element, Note note)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is not XmlElement child)
                {
                    continue;
                }

                // Reset for each child, so bowings and open strings keep finger 0.
                var fingerNumber = 0;
                TechnicalType? type = child.Name switch
                {
                    "up-bow" => TechnicalType.UpBow,
                    "down-bow" => TechnicalType.DownBow,
                    "open-string" => TechnicalType.Open,
                    "fingering" or "pluck" when int.TryParse(child.InnerText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out fingerNumber) => TechnicalType.Pluck,
                    _ => null,
                };
                if (type.HasValue)
                {
                    note.Notations.Technicals.Add(new Technical
                    {
                        Type = type.Value,
                        FingerNumber = fingerNumber,
                        DefaultX = ParseFloat(child.GetAttribute("default-x")),
                        DefaultY = ParseFloat(child.GetAttribute("default-y")),
                    });
                }
            }
        }

        /// <summary>
        /// The first known marking in the element; null when it holds none (sf, fp, ...).
        /// </summary>
        private static Dynamics ParseDynamics(XmlElement element)
        {
            // The first known child in document order wins, e.g. <sf/><p/> gives P.
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement child && DynamicsTypes.TryGetValue(child.Name, out var type))
                {
                    return new Dynamics { Type = type };
                }
            }

            return null;
        }

        /// <summary>
        /// Anything but start or stop, including an empty attribute, gives null.
        /// </summary>
        private static StartStop? ParseStartStop(string value) => value switch
        {
            "start" => StartStop.Start,
            "stop" => StartStop.Stop,
            _ => null,
        };

        private static Placement? ParsePlacement(XmlElement element) => element.GetAttribute("placement") switch
        {
            "above" => Placement.Above,
            "below" => Placement.Below,
            _ => null,
        };

        /// <summary>
        /// Direct children only, matched by exact name, yielded lazily in document order.
        /// </summary>
        private static IEnumerable<XmlElement> Children(XmlElement element, string name)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement child && child.Name == name)
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// The first matching direct child, or null when there is none.
        /// </summary>
        private static XmlElement Child(XmlElement element, string name)
        {
            foreach (var child in Children(element, name))
            {
                return child;
            }

            return null;
        }

        /// <summary>
        /// Null when the child is missing; an empty child gives an empty string, which the parse
        /// helpers turn into null.
        /// </summary>
        private static string Text(XmlElement element, string name) => Child(element, name)?.InnerText.Trim();

        /// <summary>
        /// Invariant culture; null, empty or non-integer text gives null.
        /// </summary>
        private static int? ParseInt(string text) =>
            int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : null;

        /// <summary>
        /// NumberStyles.Float takes a decimal point and an exponent; with the invariant culture,
        /// "1,5" fails and gives null.
        /// </summary>
        private static float? ParseFloat(string text) =>
            float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : null;
    }
}
