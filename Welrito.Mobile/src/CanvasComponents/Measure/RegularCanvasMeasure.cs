/*
 * Lays out one measure of notes and rests and draws them with their beams, slurs and tuplet
 * brackets. CreateRest and CreateNote fill a builder list, and FinishEntries freezes it into the
 * array that drawing reads, so it must run before a draw. InternalMeasureDraw first computes a
 * translated draw info for every entry from its MusicXML x. It then walks the entries, pairing
 * beam, slur and tuplet starts with their stops through small index tables. Slurs that stop here
 * but began earlier are found by following PredecessorRegularMeasure and reading that measure's
 * slur tables from its last draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Api;
using Welrito.Mobile.CanvasComponents.Drawers;
using Welrito.Mobile.FontMapping;
using Welrito.Mobile.FontMapping.Types;
using Welrito.Mobile.Util;
using SkiaSharp;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents.Measure
{
	public class RegularCanvasMeasure : CanvasMeasure
	{
		/// <summary>
		/// Unscaled length of a beam hook, the short stub drawn towards a neighbouring note.
		/// </summary>
		private const float FormsHookWidth = 10f;

		// we use an offset of 16 here since the 16 notes have 0 offset per definition in scorewriter --> the rest is at exactly the same place as 16 notes
		private const int FallbackStartXOffset = 16;
		/// <summary>
		/// When set, every entry is shifted by the same amount so the first one lands at
		/// FallbackStartXOffset. For example, a first DefaultX of 30 gives an offset of -14.
		/// </summary>
		private readonly bool _hasPrefixSpace;

		/// <summary>
		/// Entries added here are not drawn until FinishEntries copies them into _entries.
		/// </summary>
		private readonly IList<CanvasEntry> _entriesBuilder = new List<CanvasEntry>();

		private CanvasEntry[] _entries = new CanvasEntry[0];
		/// <summary>
		/// These slur tables are indexed by slur number minus one and rebuilt at the start of every
		/// draw pass. A later measure reads them through PredecessorRegularMeasure.
		/// </summary>
		private CanvasNote[] _slurStarts;
		private bool[] _slurStartConcaveFlags;
		private IDrawInfo[] _slurStartsDrawInfos;

		public RegularCanvasMeasure(bool hasPrefixSpace)
		{
			_hasPrefixSpace = hasPrefixSpace;
		}

		public IEnumerable<CanvasEntry> Entries => _entries;
		public float Width { get; private set; }

		/// <summary>
		/// Links to neighbouring measures, used to search backwards for the start of a slur that
		/// stops in this measure.
		/// </summary>
		public RegularCanvasMeasure PredecessorRegularMeasure { get; set; }
		public RegularCanvasMeasure SuccessorRegularMeasure { get; set; }

		protected override float InternalMeasureDraw(IDrawInfo drawInfo)
		{
			var entryMargin = drawInfo.ScaleWithHorizontalAdaption(FormsHookWidth);

			var notesOffset = 0f;
			var width = 0f;

			// Indexed by beam level minus one; each slot holds the entry index where that level
			// began, up to 8 levels.
			var beamReferenceIndices = new int[8];

			// The same scheme for tuplet numbers, holding the index of the tuplet's starting
			// entry.
			var tupletReferenceIndices = new int[8];

			var prefixHorizontalOffset = 0f;

			var translatedDrawInfos = new IDrawInfo[_entries.Length];
			var hasReachedFirstEntry = false;
			// All offsets are computed before any drawing because a beam end, a tuplet stop or a
			// forward hook needs another entry's coordinates. After the loop, notesOffset holds
			// the last entry's offset, which the final Width builds on.
			for (int i = 0; i < _entries.Length; i++)
			{
				var entry = _entries[i];

				if (!hasReachedFirstEntry)
				{
					hasReachedFirstEntry = true;

					if (_hasPrefixSpace)
					{
						prefixHorizontalOffset = FallbackStartXOffset - entry.MusicXmlXPosition;
					}
				}

				// since drawing x=0.0f is done at the end of the prefix part, we don't need to translate here

				notesOffset = drawInfo.ScaleMusicXmlValueWithHorizontalAdaption(entry.MusicXmlXPosition + prefixHorizontalOffset);

				translatedDrawInfos[i] = drawInfo.GetWithNewCoordinates(drawInfo.TranslateX(notesOffset));
			}

			// Starts recorded by the previous pass are discarded, so only this pass or a
			// predecessor's tables can supply a slur start.
			_slurStarts = new CanvasNote[8];
			_slurStartConcaveFlags = new bool[8];
			_slurStartsDrawInfos = new IDrawInfo[8];

			for (int i = 0; i < _entries.Length; i++)
			{
				var entry = _entries[i];

				var translatedDrawInfo = translatedDrawInfos[i];
				// Width-only passes skip beams, slurs and tuplets and just let each entry measure
				// itself.
				if (!drawInfo.CalculateWidthOnly)
				{
					if (entry is CanvasNote note)
					{
						foreach (var beamValue in note.Beams)
						{
							// MusicXML beam numbers start at 1.
							var beamIndex = beamValue.Key - 1;
							var beamReverse = false;
							switch (beamValue.Value)
							{
								case BeamValue.Begin:
									beamReferenceIndices[beamIndex] = i;
									break;
								case BeamValue.End:
									{
										// The entry at the recorded start index is cast to a note,
										// so the beam's Begin must have been on a note.
										var otherIndex = beamReferenceIndices[beamIndex];
										var otherNote = (CanvasNote)_entries[otherIndex];
										var otherDrawInfo = translatedDrawInfos[otherIndex];
										var startPoint = otherDrawInfo.Translate(otherNote.BeamAnchor);
										var endPoint = translatedDrawInfo.Translate(note.BeamAnchor);
										CanvasBeamDrawer.DrawBeam(drawInfo, note.Stem, beamValue, startPoint, endPoint);
										break;
									}
								// A forward hook looks right for its partner and a backward hook
								// looks left. Both share the code below, which skips non-note
								// entries until it reaches a note.
								case BeamValue.ForwardHook:
									beamReverse = true;
									goto case BeamValue.BackwardHook;
								case BeamValue.BackwardHook:
									var otherEntryIndex = beamReverse ? i + 1 : i - 1;
									var otherEntry = _entries[otherEntryIndex];
									while (!(otherEntry is CanvasNote))
									{
										otherEntry = _entries[beamReverse ? ++otherEntryIndex : --otherEntryIndex];
									}
									var beamedNote = (CanvasNote)otherEntry;

									var beamedNoteDrawInfo = translatedDrawInfos[otherEntryIndex];

									var beamedAnchor = beamedNoteDrawInfo.Translate(beamedNote.BeamAnchor);
									var beamAnchor = translatedDrawInfo.Translate(note.BeamAnchor);

									var dx = beamedAnchor.X - beamAnchor.X;
									var dy = beamedAnchor.Y - beamAnchor.Y;
									var l = (float)Math.Sqrt(Square(dx) + Square(dy));

									// This equals margin / length, so the hook is entryMargin long
									// along the line towards the partner. For example, with length
									// 100 and margin 10, the scale is 0.1 and the stub ends 10
									// units from this note.
									var scale = 1 - (l - entryMargin) / l;
									var shortAnchor = new SKPoint(beamAnchor.X + dx * scale, beamAnchor.Y + dy * scale);

									CanvasBeamDrawer.DrawBeam(drawInfo, note.Stem, beamValue, shortAnchor, beamAnchor);
									break;
							}
						}

						foreach (var slur in note.Notations.Slurs)
						{
							// MusicXML slur numbers start at 1.
							var slurIndex = slur.Number.Value - 1;
							switch (slur.Type)
							{
								case StartStopContinue.Start:
									_slurStarts[slurIndex] = note;
									// A slur placed below bends downward and uses the below
									// anchors at both ends.
									_slurStartConcaveFlags[slurIndex] = slur.Placement == Placement.Below;
									_slurStartsDrawInfos[slurIndex] = translatedDrawInfo;
									break;
								
								case StartStopContinue.Stop:
									var slurEndNote = note;
									var slurEndNoteDrawInfo = translatedDrawInfo;

									var slurStartNote = _slurStarts[slurIndex];

									// This is true when this measure recorded no start, meaning
									// the slur began in an earlier measure.
									var sameMeasure = slurStartNote == null;

									var slurStartMeasure = this;
									// Width still holds the value stored by this measure's
									// previous draw. Both sums add the width of every measure
									// strictly between the start measure and this one, but not the
									// start measure's own width.
									var accrossDrawingWidth = slurStartMeasure.Width;
									var slurEndDrawingWidth = Width;
									while (slurStartMeasure != null && slurStartNote == null)
									{
										if (slurStartMeasure != this)
										{
											slurEndDrawingWidth += slurStartMeasure.Width;
											accrossDrawingWidth += slurStartMeasure.Width;
										}

										slurStartMeasure = slurStartMeasure.PredecessorRegularMeasure;
										slurStartNote = slurStartMeasure?._slurStarts[slurIndex];
									}

									// If no earlier measure has a start for this number, the slur
									// is not drawn.
									if (slurStartMeasure == null)
									{
										break;
									}

									var slurStartNoteDrawInfo = slurStartMeasure._slurStartsDrawInfos[slurIndex];
									var slurStartConcave = slurStartMeasure._slurStartConcaveFlags[slurIndex];

									SKPoint startAnchor, endAnchor;
									if (slurStartConcave)
									{
										startAnchor = slurStartNote.BelowSlurAnchors[slurIndex];
										endAnchor = slurEndNote.BelowSlurAnchors[slurIndex];
									}
									else
									{
										startAnchor = slurStartNote.AboveSlurAnchors[slurIndex];
										endAnchor = slurEndNote.AboveSlurAnchors[slurIndex];
									}

									if (sameMeasure)
									{
										// When the start lies on another Line, the slur is drawn
										// in two pieces. The first runs from the start note to a
										// point shifted right by the accumulated width. The start
										// draw info is then moved left by the same amount, so the
										// second piece, drawn below, enters this line from the
										// left.
										if (Line != slurStartMeasure.Line)
										{
											var shiftingDrawInfo = new DrawInfo(
												slurStartNoteDrawInfo.X + accrossDrawingWidth,
												slurStartNoteDrawInfo.Y,
												slurEndNoteDrawInfo.DisplayScaleFactor,
												slurEndNoteDrawInfo.CustomScaleFactor,
												slurEndNoteDrawInfo.Canvas,
												slurEndNoteDrawInfo.CalculateWidthOnly);

											CanvasSlurDrawer.DrawSlur(
												drawInfo,
												startAnchor,
												slurStartNoteDrawInfo,
												endAnchor,
												shiftingDrawInfo,
												slurStartConcave);

											slurStartNoteDrawInfo = new DrawInfo(
												slurEndNoteDrawInfo.X - slurEndDrawingWidth,
												slurEndNoteDrawInfo.Y,
												slurStartNoteDrawInfo.DisplayScaleFactor,
												slurStartNoteDrawInfo.CustomScaleFactor,
												slurStartNoteDrawInfo.Canvas,
												slurStartNoteDrawInfo.CalculateWidthOnly);
										}
									}

									CanvasSlurDrawer.DrawSlur(
										drawInfo,
										startAnchor,
										slurStartNoteDrawInfo,
										endAnchor,
										slurEndNoteDrawInfo,
										slurStartConcave);
									break;

								// Continue markers are ignored; only Start and Stop affect
								// drawing.
								case StartStopContinue.Continue:
									break;
								default:
									throw new ArgumentOutOfRangeException();
							}
						}
					}

					// This is passed as halfLineHeight, so brackets placed below are capped at ten
					// times this value.
					var eighth = drawInfo.ScaleWithoutAdaption(8);

					foreach (var tuplet in entry.Notations.Tuplets)
					{
						var tupletIndex = tuplet.Number - 1;
						switch (tuplet.Type)
						{
							case StartStop.Start:
								tupletReferenceIndices[tupletIndex] = i;
								break;
							case StartStop.Stop:
								var tupletStartIndex = tupletReferenceIndices[tupletIndex];
								var tupletStartDrawInfo = translatedDrawInfos[tupletStartIndex];
								// The last stemmed note in the range decides the side: a down stem
								// puts the bracket above. Any rest or unbeamed note sets
								// hasUnbeamed.
								var above = false;

								var hasUnbeamed = false;
								for (var j = tupletStartIndex; j <= i; j++)
								{
									if (_entries[j] is CanvasNote tupletNote)
									{
										var stemType = tupletNote.Stem?.Type;
										if (stemType.HasValue)
										{
											above = stemType.Value == StemType.Down;
										}

										if (tupletNote.Beams.Count == 0)
										{
											hasUnbeamed = true;
										}
									}
									else
									{
										hasUnbeamed = true;
									}
								}

								var startTupletAnchor = GetTupletAnchor(tupletStartIndex, i, above, eighth, hasUnbeamed, true);
								var stopTupletAnchor = GetTupletAnchor(tupletStartIndex, i, above, eighth, hasUnbeamed, false);
								
								// The number shown comes from the stopping entry, and is 0 when
								// that entry has no time modification.
								var tupletActualNotes = entry.TimeModifications?.ActualNotes ?? 0;

								CanvasTupletDrawer.DrawTuplet(drawInfo, tupletStartDrawInfo,
									startTupletAnchor, translatedDrawInfo, stopTupletAnchor, above,
									CharMapper.MapNumberToText(tupletActualNotes), SkFontReader.GetBravura(), hasUnbeamed);
									
								
								break;
						}
					}
				}

				// Only the last entry's returned width survives the loop.
				width = entry.Draw(translatedDrawInfo);
			}

			// For example, if the last entry's offset is 300 and its width is 20, Width is 320. An
			// empty measure gets 0.
			Width = notesOffset + width;

			return Width;
		}

		/// <summary>
		/// Start anchors sit at x 0 of the first entry and stop anchors at the stop entry's
		/// AbsoluteEntryWidth. A stemmed note returns its beam anchor instead, moved to x 0 when a
		/// start is drawn with lines. Otherwise y is clamped to at least 0 above, or at most ten
		/// half-line heights below. When the reference is not a note, the note scanned last wins:
		/// the range's last note for a start and its first note for a stop.
		/// </summary>
		private SKPoint GetTupletAnchor(int tupletStartIndex, int tupletEndIndex, bool above, float halfLineHeight, bool drawTupletLines, bool start)
		{
			var reference = start ? _entries[tupletStartIndex] : _entries[tupletEndIndex];
			var xOffset = start ? 0f : reference.AbsoluteEntryWidth;

			var yPos = above ? Math.Max(0f, reference.RelativeY) : Math.Min(halfLineHeight * 10f, reference.RelativeY);

			if (reference is CanvasNote note)
			{
				if (note.Stem != null)
				{
					if (start && drawTupletLines)
					{
						return new SKPoint(0f,note.BeamAnchor.Y);
					}

					return note.BeamAnchor;
				}
			}
			else if (start)
			{
				for (var i = tupletStartIndex; i <= tupletEndIndex; i++)
				{
					if (_entries[i] is CanvasNote note2)
					{
						yPos = Math.Min(note2.RelativeY, note2.BeamAnchor.Y);
					}
				}
			}
			else
			{
				for (var i = tupletEndIndex; i >= tupletStartIndex; i--)
				{
					if (_entries[i] is CanvasNote note2)
					{
						yPos = Math.Min(note2.RelativeY, note2.BeamAnchor.Y);
					}
				}
			}

			return new SKPoint(xOffset, yPos);
		}

		private void AddEntry(CanvasEntry entry)
		{
			_entriesBuilder.Add(entry);
		}

		public void CreateRest(Note note)
		{
			CanvasEntryLength length;
			// A measure rest is always drawn as a full-length rest, whatever its type says.
			if (note.IsMeasureRest)
			{
				length = CanvasEntryLength.FULL;
			}
			else
			{
				length = GetLength(note.Type);
			}
			AddEntry(new CanvasRest(note.DefaultX.Value, length, note.NumberOfDots, note.Notations, note.TimeModifications));
		}

		public void CreateNote(Note note, Clef clef, (Accidental, int)[] keySignature,
			IList<(Accidental, int)> alreadyPresentAccidentals)
		{
			var pitch = note.Pitch;

			// The vertical score position comes from octave, step and clef. It is also the key
			// under which this note's accidental is remembered.
			var musicXmlYPosition = AKUtil.GetScorePosition(pitch.Octave, pitch.Step, clef);

			var accidental = AKUtil.GetAccidental(keySignature, pitch.Alter, musicXmlYPosition, alreadyPresentAccidentals);

			AddEntry(new CanvasNote(note.DefaultX.Value, GetLength(note.Type), note.NumberOfDots, musicXmlYPosition,
				note.Stem, note.Beams, accidental, note.Notations, note.TimeModifications));

			if (accidental.HasValue)
			{
				// The caller's list is mutated, so later notes sharing it see this accidental when
				// their own accidental is chosen.
				alreadyPresentAccidentals.Add((accidental.Value, musicXmlYPosition));
			}
		}

		/// <summary>
		/// Maps MusicXML note type names to lengths. Any other name, such as a breve, throws.
		/// </summary>
		private static CanvasEntryLength GetLength(string type)
		{
			switch (type)
			{
				case "64th":
					return CanvasEntryLength.SIXTYFOURTH;
				case "32nd":
					return CanvasEntryLength.THIRTYSECOND;
				case "16th":
					return CanvasEntryLength.SIXTEENTH;
				case "eighth":
					return CanvasEntryLength.EIGHTH;
				case "quarter":
					return CanvasEntryLength.QUATER;
				case "half":
					return CanvasEntryLength.HALF;
				case "whole":
					return CanvasEntryLength.FULL;
				default:
					throw new ArgumentOutOfRangeException(string.Format("unsupported entry type {0}", type));
			}
		}

		public void FinishEntries()
		{
			// The builder is cleared afterwards, so a second call with no new entries leaves the
			// measure empty.
			_entries = _entriesBuilder.ToArray();
			_entriesBuilder.Clear();
		}

		private static float Square(float val) => val * val;
	}
}
